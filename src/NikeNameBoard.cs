/*
 * Lets the player set a network nickname. On enable the input's placeholder shows the saved name,
 * or a freshly composed one when none is saved. Commit takes the typed text, or falls back to the
 * placeholder, trims it, and SignName sends it through UpdateName. OnUpdateName handles the reply:
 * status 0 saves the name and closes the board, status 1 leaves the board open with a message, and
 * anything else shows a network error and closes. m_name carries the submitted name from SignName
 * to the reply handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class NikeNameBoard : MonoBehaviour
{
    GameObject changeNameGo;
    GameObject tipGo;

    private string nikename = string.Empty;
    private string m_name=string.Empty;
    private Button m_closeButton;
    private Button m_commitButton;
    private Button m_randomNameButton;
    private InputField inputField;

    private Text m_showText;
    private Text inputText;

    void Awake()
    {
        changeNameGo = transform.Find("PanelBg/shopSuccess").gameObject;
        tipGo = transform.Find("PanelBg/CostDiamondTip").gameObject;
        tipGo.SetActive(false);
        inputText = transform.Find("PanelBg/shopSuccess/InputField/Text").GetComponent<Text>();
        m_closeButton = transform.Find("PanelBg/shopSuccess/close").GetComponent<Button>();
        m_commitButton = transform.Find("PanelBg/shopSuccess/cdBut").GetComponent<Button>();
        m_randomNameButton = transform.Find("PanelBg/shopSuccess/randomName").GetComponent<Button>();
        m_showText = transform.Find("PanelBg/shopSuccess/InputField/Placeholder").GetComponent<Text>();
        inputField = transform.Find("PanelBg/shopSuccess/InputField").GetComponent<InputField>();
    }
    void OnEnable()
    {
        // These listeners are added on every enable and cleared in OnDisable, so each button holds
        // one handler per enable.
        m_closeButton.onClick.AddListener(Close);
        m_commitButton.onClick.AddListener(Commit);
        m_randomNameButton.onClick.AddListener(RandomName);
        if (string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
        {
            // With no saved name the placeholder starts as a composed name, so committing an empty
            // input submits that name.
            m_showText.text = RankManager.Instance.ComposeName().ToString();
        }
        else
        {
            m_showText.text = SaveManager.Instance.GetPlayerNetName();
        } 
    }

    void OnDisable()
    {
        m_closeButton.onClick.RemoveAllListeners();
        m_commitButton.onClick.RemoveAllListeners();
        m_randomNameButton.onClick.RemoveAllListeners();
    }

    public void Close()
    {
        // Destroys the parent, which takes the whole board with it, immediately rather than at
        // frame end.
        DestroyImmediate(transform.parent.gameObject);
    }
    public void UpdateName(string _name)
    {
        uint cmd = 100002u;
        pvp.UpdateNameReq req = new pvp.UpdateNameReq();
        req.uid = SaveManager.Instance.GetUID();
        req.name = _name;
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnUpdateName);
    }


    public void OnUpdateName(uint cmd, byte[] content)
    {
        // A reply that cannot be deserialized leaves msg null and goes to the last branch,
        // reported as code -2.
        pvp.UpdateNameRes msg = Network.PackCodec.Deserialize<pvp.UpdateNameRes>(content);
        if (msg != null && msg.status == 0)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！", false, 0);

            // Saves the name recorded in SignName, not the reply's content, then tells listeners
            // that player data changed.
            SaveManager.Instance.SavePlayerNetName(m_name);
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
            Close();
        }

        else if (msg != null && msg.status == 1)
        {
            // The board stays open here so the player can edit and resubmit.
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "含有敏感词！", false, 0);
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(msg == null ? -2 : msg.status);
            Close();
        }
    }

    public void Commit()
    {
        string inputNike = string.Empty;

        // Reads the InputField's displayed Text child; an empty entry falls back to the
        // placeholder shown in m_showText.
        if (!string.IsNullOrEmpty(inputText.text))
        {
            inputNike = inputText.text;
        }
        else
        {
            inputNike = m_showText.text;
        }
        SignName(inputNike.Trim());
    }
    public void SignName(string name)
    {
        nikename = name;
        // Trimming happens in Commit, so a whitespace-only entry arrives here empty and only gets
        // the prompt.
        if (string.IsNullOrEmpty(nikename))
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请输入游戏昵称", false, 0);

        }
        else
        {
            m_name = nikename;
            UpdateName(nikename);
        }
    }

    public void RandomName()
    {
        // Changes only the placeholder, so any text already typed still takes priority on Commit.
        m_showText.text = RankManager.Instance.ComposeName().ToString();
    }
}
