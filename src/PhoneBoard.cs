/*
 * Collects a phone number for a prize and uploads it through the server route that matches how the
 * board was opened. While enabled it listens for six PHONE_UPLOAD events; each handler records a
 * channel plus any data the event carries, and the last one received decides where Commit sends
 * the number. Commit trims the typed text, SignName rejects entries shorter than 11 characters,
 * and CommitPhone dispatches to a request builder. Every reply handler shows success or a network
 * error and then destroys the board's parent; some also save local state or broadcast events
 * first. The close button only switches to a confirmation panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneBoard : MonoBehaviour
{
    private string m_phoneNum=string.Empty;
    private Button m_commitButton;
    private Button m_cancelButton;
    private Button m_confirmButton;
    private Button m_closeButton;
    private InputField inputField; 
    private Text m_inputText;
    private GameObject m_mainPanel;
    private GameObject m_quitPanel;
    /// <summary>
    /// Until an upload event arrives this keeps the enum's default value, and CommitPhone then runs
    /// whichever case matches that value, if any.
    /// </summary>
    private GameDefine.PHONE_CHANNEL m_channel;
    /// <summary>
    /// Created up front so CommitPhoneByTurn can read its fields even when no turntable event was
    /// received.
    /// </summary>
    private pvp.JackpotGoodsInfo m_item = new pvp.JackpotGoodsInfo();
    private int m_rewardLV;
    private PopGiftManager.ActiveType m_activeType;
    void Awake()
    {
        m_commitButton = transform.Find("PanelBg/Main/commitButton").GetComponent<Button>();
        m_closeButton = transform.Find("PanelBg/Main/closeButton").GetComponent<Button>();
        m_confirmButton = transform.Find("PanelBg/Quit/confirmButton").GetComponent<Button>();
        m_cancelButton = transform.Find("PanelBg/Quit/cancelButton").GetComponent<Button>();
        inputField = transform.Find("PanelBg/Main/InputField").GetComponent<InputField>();
        m_inputText = transform.Find("PanelBg/Main/InputField/Text").GetComponent<Text>();
        m_mainPanel = transform.Find("PanelBg/Main").gameObject;
        m_quitPanel = transform.Find("PanelBg/Quit").gameObject;
    }
    void OnEnable()
    {
        // The quit confirmation starts hidden on each enable.
        m_quitPanel.SetActive(false);
        m_commitButton.onClick.AddListener(Commit);
        m_closeButton.onClick.AddListener(Quit);
        m_confirmButton.onClick.AddListener(Close);
        m_cancelButton.onClick.AddListener(Cancel);
        // These handlers are registered only while the board is enabled, so an upload event has to
        // be sent after it opens to set the channel.
        vp_GlobalEvent<int>.Register(EventName.PHONE_UPLOAD_COLLECTION, GetCollectionData);
        vp_GlobalEvent<pvp.JackpotGoodsInfo>.Register(EventName.PHONE_UPLOAD_TURN, GetTurnData);
        vp_GlobalEvent.Register(EventName.PHONE_UPLOAD_CATDOG, GetCatDogData);
        vp_GlobalEvent.Register(EventName.PHONE_UPLOAD_ADDRAW, GetAdDrawData);
        vp_GlobalEvent.Register(EventName.PHONE_UPLOAD_XUANWU, GetXuanWuData);
        vp_GlobalEvent<PopGiftManager.ActiveType>.Register(EventName.PHONE_UPLOAD_ACTIVEM, GetActiveData);
    }
    void OnDisable()
    {
        m_commitButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
        m_confirmButton.onClick.RemoveAllListeners();
        m_cancelButton.onClick.RemoveAllListeners();
        vp_GlobalEvent<int>.Unregister(EventName.PHONE_UPLOAD_COLLECTION, GetCollectionData);
        vp_GlobalEvent<pvp.JackpotGoodsInfo>.Unregister(EventName.PHONE_UPLOAD_TURN, GetTurnData);
        vp_GlobalEvent.Unregister(EventName.PHONE_UPLOAD_CATDOG, GetCatDogData);
        vp_GlobalEvent.Unregister(EventName.PHONE_UPLOAD_ADDRAW, GetAdDrawData);
        vp_GlobalEvent.Unregister(EventName.PHONE_UPLOAD_XUANWU, GetXuanWuData);
        vp_GlobalEvent<PopGiftManager.ActiveType>.Unregister(EventName.PHONE_UPLOAD_ACTIVEM, GetActiveData);
    }

    /// <summary>
    /// The close button asks for confirmation; only confirmButton actually destroys the board.
    /// </summary>
    private void Quit()
    {
        m_mainPanel.SetActive(false);
        m_quitPanel.SetActive(true);
    }
    private void Cancel()
    {
        m_mainPanel.SetActive(true);
        m_quitPanel.SetActive(false);
    }

    private void Close()
    {
        // Destroys the whole board immediately, which also runs OnDisable and drops every event
        // registration.
        DestroyImmediate(transform.parent.gameObject);
    }

    private void GetCollectionData(int _rewardLV)
    {
        m_channel = GameDefine.PHONE_CHANNEL.P_Collection;
        // The reward level is stored for CommitPhoneByCollection to send.
        m_rewardLV = _rewardLV;
    }

    private void GetTurnData(pvp.JackpotGoodsInfo _item)
    {
        m_channel = GameDefine.PHONE_CHANNEL.P_Turn;
        // Replaces the preset empty item with the turntable result that CommitPhoneByTurn copies
        // into its request.
        m_item = _item;
    }

    private void GetCatDogData()
    {
        m_channel = GameDefine.PHONE_CHANNEL.P_CatDog;
    }

    private void GetAdDrawData()
    {
        m_channel = GameDefine.PHONE_CHANNEL.P_AdDraw;
    }

    private void GetXuanWuData()
    {
        m_channel = GameDefine.PHONE_CHANNEL.P_XuanWu;
    }

    private void GetActiveData(PopGiftManager.ActiveType _activeType)
    {
        m_channel = GameDefine.PHONE_CHANNEL.P_BountyGold;
        // Always records P_BountyGold; the actual activity is told apart later by m_activeType.
        m_activeType = _activeType;
    }

    private void Commit()
    {
        if (m_channel == GameDefine.PHONE_CHANNEL.P_AdDraw)
        {
            // The click is recorded before validation, so entries SignName rejects are counted
            // too.
            DataReportManager.instance.RecordButton("闯关抽奖活动提交电话");
        }
        // Reads the InputField's displayed Text child rather than InputField.text.
        string inputNum = m_inputText.text;
        SignName(inputNum.Trim());
    }

    private void SignName(string _num)
    {

        string tempString = _num;
        // Only the length is tested: a 10-character entry is rejected, and any entry of 11 or more
        // characters, digits or not, is accepted.
        if (tempString.Length < 11)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请重新输入11位有效手机号", false, 0);
        }
        else
        {
            m_phoneNum = tempString;
            CommitPhone();
        }
    }              

    private void CommitPhone()
    {
        // P_BountyGold and P_BountyCrack both go to CommitActivePhone; a channel with no case here
        // sends nothing and leaves the board open.
        switch (m_channel)
        {
            case GameDefine.PHONE_CHANNEL.P_Collection:
                CommitPhoneByCollection();
                break;
            case GameDefine.PHONE_CHANNEL.P_Turn:
                CommitPhoneByTurn();
                break;
            case GameDefine.PHONE_CHANNEL.P_CatDog:
                CommitPhoneByCatDog();
                break;
            case GameDefine.PHONE_CHANNEL.P_AdDraw:
                CommitPhoneByAdventureDraw();
                break;
            case GameDefine.PHONE_CHANNEL.P_XuanWu:
                CommitPhoneByXuanWu();
                break;
            case GameDefine.PHONE_CHANNEL.P_BountyGold:
                CommitActivePhone();
                break;
            case GameDefine.PHONE_CHANNEL.P_BountyCrack:
                CommitActivePhone();
                break;
        }
    }

    //关卡集运
    private void CommitPhoneByCollection()
    {
        uint cmd = 100050u;
        pvp.UploadUserPhoneReq req = new pvp.UploadUserPhoneReq();
        req.machine_code = FunctionSwitch.UID;
        req.phone_num = m_phoneNum;
        // Sends the reward level most recently delivered by PHONE_UPLOAD_COLLECTION.
        req.reward_level = m_rewardLV;
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnCommitPhoneByCollection);
    }

    private void OnCommitPhoneByCollection(uint cmd, byte[] content)
    {
        pvp.UploadUserPhoneRes msg= Network.PackCodec.Deserialize<pvp.UploadUserPhoneRes>(content);
        if (msg != null && msg.status == 0)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！", false, 0);

            // Success and failure both close the board, so a retry has to reopen it.
            Close();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(msg == null ? -2 : msg.status);
            Close();
        }
    }

    //幸运大转盘
    private void CommitPhoneByTurn()
    {
        uint cmd = 100070u;
        pvp.CSUploadLuckRrawReq req = new pvp.CSUploadLuckRrawReq();
        req.machine_code = FunctionSwitch.UID;
        req.phone_num = m_phoneNum;
        req.active_id = SaveManager.Instance.GetTurnActID();
        // The turntable route always sends active type 2, with the grid and goods fields copied
        // from the stored item.
        req.active_type = 2;
        req.turntable_Info = new pvp.TurntableRewardInfo();
        req.turntable_Info.grid_id = m_item.grid_id;
        req.turntable_Info.goods_id = m_item.goods_id;
        req.turntable_Info.goods_type = m_item.goods_type;
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnCommitPhoneByTurn);
    }

    private void OnCommitPhoneByTurn(uint cmd, byte[] content)
    {
        pvp.CSUploadLuckRrawRes msg = Network.PackCodec.Deserialize<pvp.CSUploadLuckRrawRes>(content);
        if (msg != null && msg.status == 0)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！", false, 0);

            Close();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(msg == null ? -2 : msg.status);
            Close();
        }
    }

    //斗猫
    private void CommitPhoneByCatDog()
    {
        uint cmd = 100074u;
        pvp.CSUploadPointsReq req = new pvp.CSUploadPointsReq();
        req.machine_code = FunctionSwitch.UID;
        req.type = 1;
        req.phone_num = m_phoneNum;
        // Sends the larger of the saved and the statistics cat-dog scores; for example, saved 120
        // and statistics 90 sends 120, and a tie sends the statistics value.
        req.Points = SaveManager.Instance.GetCatDogScore() <= GameStatistics.GetCatDogScore() ?
            GameStatistics.GetCatDogScore() : SaveManager.Instance.GetCatDogScore();
        HttpUtility.Instance.HttpRequest(2, false, true, cmd, req, OnCommitPhoneByCatDog);
    }

    private void OnCommitPhoneByCatDog(uint cmd, byte[] content)
    {
        // All three routes on command 100074 read their reply as CSQueryPointsRes.
        pvp.CSQueryPointsRes msg = Network.PackCodec.Deserialize<pvp.CSQueryPointsRes>(content);
        if (msg != null && msg.status == 0)
        {
            // The number is stored locally only after the server accepts it.
            SaveManager.Instance.SaveCatDogPhone(m_phoneNum);
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！", false, 0);

            Close();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(msg == null ? -2 : msg.status);
            Close();
        }
    }

    //闯关抽奖
    private void CommitPhoneByAdventureDraw()
    {
        uint cmd = 100074u;
        pvp.CSUploadPointsReq req = new pvp.CSUploadPointsReq();
        req.machine_code = FunctionSwitch.UID;
        // Shares command 100074 with the cat-dog route; type 2 marks this route, and the points
        // field carries the player level.
        req.type = 2;
        req.phone_num = m_phoneNum;
        req.Points = (int)PlayerDataManager.GetInstance().GetPlayerLevel();
        HttpUtility.Instance.HttpRequest(2, false, true, cmd, req, OnCommitPhoneByAdventureDraw);
    }

    private void OnCommitPhoneByAdventureDraw(uint cmd, byte[] content)
    {
        pvp.CSQueryPointsRes msg = Network.PackCodec.Deserialize<pvp.CSQueryPointsRes>(content);
        if (msg != null && msg.status == 0)
        {
            SaveManager.Instance.SaveAdventureDraw();
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！", false, 0);
            // Sent after SaveAdventureDraw, so listeners refreshing on REFRESH_ADDRAW run after
            // that save.
            vp_GlobalEvent.Send(EventName.REFRESH_ADDRAW);
            Close();

        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(msg == null ? -2 : msg.status);
            Close();
        }
    }

    //猜玄武
    private void CommitPhoneByXuanWu()
    {
        uint cmd = 100074u;
        pvp.CSUploadPointsReq req = new pvp.CSUploadPointsReq();
        req.machine_code = FunctionSwitch.UID;
        req.type = 3;
        req.phone_num = m_phoneNum;
        // Type 3 with zero points; this route sends no score.
        req.Points = 0;
        HttpUtility.Instance.HttpRequest(2, false, true, cmd, req, OnCommitPhoneByXuanWu);
    }

    private void OnCommitPhoneByXuanWu(uint cmd, byte[] content)
    {
        pvp.CSQueryPointsRes msg = Network.PackCodec.Deserialize<pvp.CSQueryPointsRes>(content);
        if (msg != null && msg.status == 0)
        {
            SaveManager.Instance.SaveXuanWuDraw();
            // CLOSE_XUANWU is sent before the success popup and before this board closes.
            vp_GlobalEvent.Send(EventName.CLOSE_XUANWU);
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！", false, 0);
            Close();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(msg == null ? -2 : msg.status);
            Close();
        }
    }

    //福利奖励两个活动的
    private void CommitActivePhone()
    {
        uint cmd = 100070u;
        pvp.CSUploadLuckRrawReq req = new pvp.CSUploadLuckRrawReq();
        req.machine_code = FunctionSwitch.UID;
        req.phone_num = m_phoneNum;
        // The id and the type both come from the active info for the type recorded by
        // GetActiveData; this request carries no turntable info.
        req.active_id = (int)PopGiftManager.Internals.ActiveControls.GetActiveInfo(m_activeType).m_active_id;

        req.active_type = (int)PopGiftManager.Internals.ActiveControls.GetActiveInfo(m_activeType).m_active_type;
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnCommitActivePhone);
    }

    private void OnCommitActivePhone(uint cmd, byte[] content)
    {
        pvp.CSUploadLuckRrawRes msg = Network.PackCodec.Deserialize<pvp.CSUploadLuckRrawRes>(content);
        if (msg != null && msg.status == 0)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！", false, 0);

            // The same value 2 is written to the in-memory active info and persisted, then
            // PLAYERDATACHANGE lets other screens pick it up.
            PopGiftManager.Internals.ActiveControls.GetActiveInfo(m_activeType).m_GetMobilephone = 2;

            SaveManager.Instance.SaveActiveMobilephoneID(m_activeType, 2);
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
            Close();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(msg == null ? -2 : msg.status);
            Close();
        }
    }
}
