/*
 * Shows a panel announcing a change of PVP division. Awake caches the board's images and close
 * button. OnEnable hooks up the close button, subscribes Refresh to the DIVISION_UPDATE global
 * event and plays a sound; OnDisable undoes both. When the event delivers a division, Refresh
 * compares it with the saved one to choose success or fail art, draws that division's logo, type
 * and level, and then saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DivisionUpdate : MonoBehaviour
{
    private Image m_BgImage;
    private Image m_titleImage;
    private Image m_divisionLogoImage;
    private Image m_divisionTypeImage;
    private Image m_divisionLvImage;
    private Button m_closeButton;

    private AudioSource m_audio;


    /// <summary>
    /// Each Find path must match the prefab's child hierarchy, because GetComponent on a missing
    /// child fails at once.
    /// </summary>
    private void Awake()
    {
        m_BgImage = transform.Find("PanelBg/Board/BG").GetComponent<Image>();
        m_titleImage = transform.Find("PanelBg/Board/Title").GetComponent<Image>();
        m_divisionLogoImage = transform.Find("PanelBg/Board/DivisionLogo").GetComponent<Image>();
        m_divisionTypeImage = transform.Find("PanelBg/Board/DivisionType").GetComponent<Image>();
        m_divisionLvImage = transform.Find("PanelBg/Board/DivisionLv").GetComponent<Image>();
        m_closeButton = transform.Find("PanelBg/Board/CloseButton").GetComponent<Button>();
        m_audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The saved division is read before the save below overwrites it. Example: saved 3 and
    /// incoming 5 gives the success art; incoming 2 gives the fail art. An equal value, or a saved
    /// value of 0, takes neither branch, so the background and title keep their current sprites.
    /// </summary>
    private void Refresh(int _division)
    {
        int division = SaveManager.Instance.GetPlayerDivision(); 
        if (_division > division && division != 0)
        {
            m_BgImage.sprite = IconManager.Instance.GetSpriteByImgName("BaseUI/UpgradeSuccessBG");
            m_titleImage.sprite = IconManager.Instance.GetSpriteByImgName("BaseUI/UpgradeSuccessText");
        }
        else if (_division < division && division != 0)
        {
            m_BgImage.sprite = IconManager.Instance.GetSpriteByImgName("BaseUI/UpgradeFailBG");
            m_titleImage.sprite = IconManager.Instance.GetSpriteByImgName("BaseUI/UpgradeFailText");
        }

        RefreshDivision(_division);
        // Saving after the comparison makes the next event compare against this division.
        SaveManager.Instance.SavePlayerDivision(_division);
    }

    private void RefreshDivision(int _division)
    {
        m_divisionLogoImage.sprite = PVP_PublicMethod.GetDivisionLogo(_division);
        m_divisionTypeImage.sprite = PVP_PublicMethod.GetDivisionType(_division);
        m_divisionLvImage.sprite = PVP_PublicMethod.GetDivisionTLv(_division);
    }

    /// <summary>
    /// The panel only receives division events while it is enabled, and the sound plays every time
    /// it is enabled.
    /// </summary>
    private void OnEnable()
    {
        m_closeButton.onClick.AddListener(Close);
        vp_GlobalEvent<int>.Register(EventName.DIVISION_UPDATE, Refresh);
        AudioMusicManager.PlayEffectByID("UI_levelup_wpn",m_audio);
    }

    private void OnDisable()
    {
        // RemoveAllListeners clears every click listener on the button, not only Close.
        m_closeButton.onClick.RemoveAllListeners();
        vp_GlobalEvent<int>.Unregister(EventName.DIVISION_UPDATE, Refresh);
    }

    private void Close()
    {
        // Destroys the parent object, so the whole container holding this panel goes away with it.
        Destroy(this.transform.parent.gameObject);
    }
}
