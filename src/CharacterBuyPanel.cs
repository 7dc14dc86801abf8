/*
 * Character shop panel that browses the heroes in HeroData's possession list, showing each one's
 * name, description and attributes and letting the player buy or equip it. MainUIPanel sets
 * m_curIndex and m_curShowID, then calls RefreshCharacterInfo. The arrow buttons move the index
 * with wrap-around and announce the shown hero through CHANG_CHARACTER and, 0.2 s later,
 * SWITCH_ROLE. A PAY_SUCCESS result maps the bought product back to a hero ID and saves it as the
 * current role.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterBuyPanel : MonoBehaviour
{
    private Text m_characterName;
    private Text m_characterIntro;
    private Text m_characterAttribute;
    private Button m_leftButton;
    private Button m_rightButton;
    public Button m_buyButton;
    private Button m_equipButton;
    private GameObject m_equipped;
    /// <summary>
    /// Index into the possession list and the hero ID at that index; both start at -1 and must be
    /// set before RefreshCharacterInfo or RefreshButton run.
    /// </summary>
    public ObscuredInt m_curShowID = -1;
    public ObscuredInt m_curIndex = -1;
    private void Awake()
    {
        m_characterName = transform.Find("CharacterInfoBoard/infoTitle").GetComponent<Text>();
        m_characterIntro = transform.Find("CharacterInfoBoard/InfoText").GetComponent<Text>();
        m_characterAttribute = transform.Find("CharacterInfoBoard/AttributeText").GetComponent<Text>();
        m_leftButton = transform.Find("LeftButton").GetComponent<Button>();
        m_rightButton = transform.Find("RightButton").GetComponent<Button>();
        m_buyButton = transform.Find("CharacterInfoBoard/BuyButton").GetComponent<Button>();
        m_equipButton = transform.Find("CharacterInfoBoard/EquipButton").GetComponent<Button>();
        m_equipped = transform.Find("CharacterInfoBoard/Equipped").gameObject;

        // Registered in Awake and removed in OnDestroy, so payment results are still handled while
        // the panel is hidden.
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);

        m_buyButton.onClick.AddListener(Buy);
        m_equipButton.onClick.AddListener(Equip);
        m_leftButton.onClick.AddListener(() => SwitchCharacter(false));
        m_rightButton.onClick.AddListener(() => SwitchCharacter(true));
    }

    void OnDestroy()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
        m_buyButton.onClick.RemoveAllListeners();
        m_equipButton.onClick.RemoveAllListeners();
        m_leftButton.onClick.RemoveAllListeners();
        m_rightButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Only PAY_SUCCESS grants the hero; every other state is ignored.
    /// </summary>
    private void OnPayCallBack(BuyManager.EN_KindType kindID, EN_PAYSTATE state)
    {
        if (state == EN_PAYSTATE.PAY_SUCCESS)
        {
            GetCharacter(kindID);
        }
    }

    private void Buy()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // The purchase outcome is not handled here; the panel reacts to it only through
        // OnPayCallBack.
        BuyManager.GetInstance().ShopBuy( HeroData.GetHeroBuyID(m_curShowID),"0",EN_PAYMENT.SDK);
    }

    private void SwitchCharacter(bool right)
    {
        // The left arrow (right == false) moves forward and the right arrow moves backward,
        // wrapping at both ends: with 3 heroes, the left arrow takes index 2 to 0 and the right
        // arrow takes index 0 to 2.
        if (!right)
        {
            m_curIndex = (m_curIndex + 1);
            if (m_curIndex >= HeroData.GetHeroPossessionList().Count)
            {
                m_curIndex = 0;
            }
        }
        else
        {
            m_curIndex = (m_curIndex - 1);
            if (m_curIndex < 0)
            {
                m_curIndex = HeroData.GetHeroPossessionList().Count - 1;
            }
        }
        m_curShowID = HeroData.GetHeroPossessionList()[m_curIndex].Id;
        vp_GlobalEvent<int, bool>.Send(EventName.CHANG_CHARACTER, (int)m_curShowID, false);
        RefreshCharacterInfo();
        // SWITCH_ROLE follows CHANG_CHARACTER after 0.2 s; DrogController reacts to it by fetching
        // the UI player again.
        TimerUtil.In(0.2f, () => vp_GlobalEvent.Send(EventName.SWITCH_ROLE));
    }

    public void RefreshCharacterInfo()
    {
        m_characterName.text = hero.Instance().getById(m_curShowID.ToString(), "hero_name");
        m_characterIntro.text = hero.Instance().getById(m_curShowID.ToString(), "hero_describe");
        // Table cells use & as a line separator.
        m_characterAttribute.text = hero.Instance().getById(m_curShowID.ToString(), "hero_extra").Replace("&", "\n");
        RefreshButton();
    }

    private void RefreshButton()
    {
        if (m_buyButton == null)
        {
            m_buyButton = transform.Find("CharacterInfoBoard/BuyButton").GetComponent<Button>();
        }
        // Exactly one of the three is shown: Buy when the hero is not owned, Equip when it is
        // owned but not the saved role, Equipped when it is owned and saved.
        m_buyButton.gameObject.SetActive(!HeroData.GetHeroPossessionList()[m_curIndex].Has);
        m_equipButton.gameObject.SetActive(HeroData.GetHeroPossessionList()[m_curIndex].Has && SaveManager.Instance.LoadRole() != (int)m_curShowID);
        m_equipped.gameObject.SetActive(HeroData.GetHeroPossessionList()[m_curIndex].Has && SaveManager.Instance.LoadRole() == (int)m_curShowID);
    }

    private void Equip()
    {
        SaveManager.Instance.SaveRole(m_curShowID);
        RefreshButton();
    }

    private void GetCharacter(BuyManager.EN_KindType product)
    {
        // The enum value itself is the product ID matched against the hero_product column; a
        // result of 0 means no hero matched, and nothing is saved.
        ObscuredInt id = (ObscuredInt)(int)product;
        ObscuredInt heroId = (ObscuredInt)GetHeroIdByProductId(id);
        if (heroId > 0)
        {
            SaveManager.Instance.SaveRole(heroId);
            RefreshButton();
        }
    }

    private int GetHeroIdByProductId(ObscuredInt productId)
    {
        List<Dictionary<string, string>> data = hero.Instance().DataList;
        for (int i = 0; i < data.Count; i++)
        {
            Dictionary<string, string> dic = data[i];
            // Linear scan that returns the first row whose hero_product equals the ID; int.Parse
            // throws if a hero_product or hero_ID cell is not an integer.
            ObscuredInt product = int.Parse(dic["hero_product"]);
            if ((int)product == (int)productId)
            {
                ObscuredInt hid = int.Parse(dic["hero_ID"]);
                return hid;
            }
        }
        return 0;
    }
}
