/*
 * Drives the PVP lobby: a mode selection panel, a root panel with the player's score, rank, honor,
 * division and ranking list, a confirm panel, a rules panel and a reward panel. Entering PVP first
 * makes sure a UID exists (requesting one when the saved UID is 0), then fetches the player state,
 * fills the info widgets and loads the ranking list. OnGetPlayerInfo starts a chain of requests:
 * it sets the honor balance, syncs an unsent local purchase order, then queries package purchase
 * counts, and only after that creates or shows the shared honor shop object. The back event steps
 * through these panels in reverse. Each button listener and event registered in OnEnable is
 * removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Network;
using pvp;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;
using DataReport;

public class PVP_UI : MonoBehaviour
{
    /// <summary>
    /// Caps the rows built in RefreshRank; for example, 35 received entries give 20 rows.
    /// </summary>
    const int m_maxShowNum = 20;

    // 积分
    Text m_scoreText;
    // 排名
    Text m_rankText;
    // 规则概述
    Text m_ruleText;
    // 昵称
    Text m_nameText;
    // 公告
    Text m_noticeText;
    // 荣誉
    Text m_honorText;
    //赛季
    Text m_titleText;

    // 规则按钮
    Button m_ruleButton;
    // 改名按钮
    Button m_changeNameButton;
    // 刷新按钮
    Button m_refreshButton;
    // 开始按钮
    Button m_confirmButton;
    // 关闭规则界面按钮
    Button m_closeRuleInfoButton;
    // 奖励按钮
    Button m_awardButton;
    // 商店按钮
    Button m_shopButton;
    // pvp按钮
    Button m_PVP_Button;
    // 对战按钮
    Button m_battleButton;
    // 重连按钮
    Button m_connectButton;
    // 合成入口按钮
    Button m_compositionButton;
    // 合成入口点小红点
    GameObject m_compositionRedGo;

    // 通用根节点
    GameObject m_root;
    // 模式选择节点
    GameObject m_modeSelection;
    // 确认节点
    GameObject m_confirmPanel;
    // 规则界面节点
    GameObject m_ruleInfo;
    // 网络错误节点
    GameObject m_netError;
    // 奖励界面节点
    GameObject m_honorReward;
    /// <summary>
    /// Set together by RefreshDivision from the division derived from m_score.
    /// </summary>
    Image m_divisionLogoImage;
    Image m_divisionTypeImage;
    Image m_divisionLvImage;

    /// <summary>
    /// Score from the last successful ShowState; RefreshDivision reads it, so it must be assigned
    /// first.
    /// </summary>
    int m_score;

    GridLayoutGroup m_rankGrid;
    List<PVP_RankData> m_rankData;
    /// <summary>
    /// Public and not looked up in Awake, so it has to be assigned from outside; RefreshRank clones
    /// it once per row and expects a PVP_RankItem component on it.
    /// </summary>
    public GameObject RankItem;

    void Awake()
    {
        m_scoreText = transform.Find("root/InfoPanel/DivisionPanel/ScoreText").GetComponent<Text>();
        m_rankText = transform.Find("root/InfoPanel/DivisionPanel/Rank").GetComponent<Text>();
        m_ruleText = transform.Find("root/RuleInfoPanel/ruleDesc/scrollrect/Text").GetComponent<Text>();
        m_honorText = transform.Find("root/InfoPanel/Score&Honor/HonorLimit").GetComponent<Text>();
        m_nameText = transform.Find("root/NamePanel/NameText").GetComponent<Text>();
        m_noticeText = transform.Find("root/RankPanel/NotePanel/Text").GetComponent<Text>();
        m_titleText = transform.Find("root/RankPanel/Title/Text").GetComponent<Text>();

        m_ruleButton = transform.Find("root/RuleButton").GetComponent<Button>();
        m_changeNameButton = transform.Find("root/NamePanel/ChangeNameButton").GetComponent<Button>();
        m_refreshButton = transform.Find("root/NamePanel/RefreshButton").GetComponent<Button>();
        m_confirmButton = transform.Find("root/RankPanel/StartButton").GetComponent<Button>();
        m_closeRuleInfoButton = transform.Find("root/RuleInfoPanel/Background/closeButton").GetComponent<Button>();
        m_awardButton = transform.Find("root/AwardButton").GetComponent<Button>();
        m_shopButton = transform.Find("root/ShopButton").GetComponent<Button>();
        m_PVP_Button = transform.Find("ModeSelectionPanel/PVP_Button").GetComponent<Button>();
        m_battleButton = transform.Find("ConfirmPanel/BattleButton").GetComponent<Button>();
        m_connectButton = transform.Find("root/RankPanel/connectButton").GetComponent<Button>();
        m_compositionButton = transform.Find("root/CompositionButton").GetComponent<Button>();
        m_compositionRedGo = transform.Find("root/CompositionButton/redState").gameObject;

        m_root = transform.Find("root").gameObject;
        m_modeSelection = transform.Find("ModeSelectionPanel").gameObject;
        m_confirmPanel = transform.Find("ConfirmPanel").gameObject;
        m_ruleInfo = transform.Find("root/RuleInfoPanel").gameObject;
        m_netError = transform.Find("root/RankPanel/NetError").gameObject;
        m_honorReward = transform.Find("RewardPanel").gameObject;
        m_divisionLogoImage = transform.Find("root/InfoPanel/DivisionPanel/DivisionLogo").GetComponent<Image>();
        m_divisionTypeImage = transform.Find("root/InfoPanel/DivisionPanel/DivisionType").GetComponent<Image>();
        m_divisionLvImage = transform.Find("root/InfoPanel/DivisionPanel/DivisionLv").GetComponent<Image>();
        m_rankGrid = transform.Find("root/RankPanel/RankScroll/grid").GetComponent<GridLayoutGroup>();

        // The rule text uses '&' as its line separator, which is turned into real newlines here.
        m_ruleText.text = pvp_rule.Instance().getById("1", "Description").Replace("&", "\n");
        m_rankData = new List<PVP_RankData>();

        // Debug builds only: reveals an input for another player's uid, which EnterLevel reads.
        if (FunctionSwitch.m_isDebug)
        {
            Transform node = transform.Find("otheruid");
            node.gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        // Every enable starts from mode selection, with the root, confirm, rule and error panels
        // hidden.
        m_root.SetActive(false);
        m_modeSelection.SetActive(true);
        m_confirmPanel.SetActive(false);

        m_ruleInfo.SetActive(false);
        m_netError.SetActive(false);

        m_PVP_Button.onClick.AddListener(GotoPVPMode);
        m_changeNameButton.onClick.AddListener(ChangeName);
        m_awardButton.onClick.AddListener(GotoAward);
        m_shopButton.onClick.AddListener(GetPlayerInfo);
        m_confirmButton.onClick.AddListener(GotoConfirm);
        m_battleButton.onClick.AddListener(GotoBattle);
        m_refreshButton.onClick.AddListener(GetRanksInfo);
        m_connectButton.onClick.AddListener(GetRanksInfo);
        m_compositionButton.onClick.AddListener(WeaponComposition);
        // The red dot mirrors the global flag at enable time; OnWeaponComposition clears both.
        m_compositionRedGo.SetActive(GlobalData.m_haveNewFrag);
        m_ruleButton.onClick.AddListener(delegate { m_ruleInfo.SetActive(true); });
        m_closeRuleInfoButton.onClick.AddListener(delegate { m_ruleInfo.SetActive(false); });

        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, OnBackMain);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshName);
    }

    void OnDisable()
    {
        m_PVP_Button.onClick.RemoveAllListeners();
        m_changeNameButton.onClick.RemoveAllListeners();
        m_awardButton.onClick.RemoveAllListeners();
        m_shopButton.onClick.RemoveAllListeners();
        m_confirmButton.onClick.RemoveAllListeners();
        m_battleButton.onClick.RemoveAllListeners();
        m_ruleButton.onClick.RemoveAllListeners();
        m_closeRuleInfoButton.onClick.RemoveAllListeners();
        m_refreshButton.onClick.RemoveAllListeners();
        m_connectButton.onClick.RemoveAllListeners();
        m_compositionButton.onClick.RemoveAllListeners();


        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, OnBackMain);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshName);
    }

    /// <summary>
    /// Checks run in order: an open honor shop returns to the root (the reverse of
    /// OnGotoHonorShop), an active root returns to mode selection, an active confirm panel returns
    /// to the root, and only when none apply does back leave the screen.
    /// </summary>
    private void OnBackMain()
    {
        if (MainFunc.HonorShop != null && MainFunc.HonorShop.activeInHierarchy)
        {
            m_root.SetActive(true);
            MainFunc.HonorShop.SetActive(false);
            DataReportManager.instance.ReportEnterReset();
        }
        else if (m_root.activeInHierarchy)
        {
            m_root.SetActive(false);
            m_modeSelection.SetActive(true);
        }
        else if (m_confirmPanel.activeInHierarchy)
        {
            m_root.SetActive(true);
            m_confirmPanel.SetActive(false);
        }
        else
        {
            MainFunc.back();
        }
    }

    public void GotoPVPMode()
    {
        // A UID of 0 means none is stored: GetUid requests one and its callback then fetches the
        // player state; otherwise the state is fetched directly.
        if (SaveManager.Instance.GetUID() == 0)
        {
            GetUid();
            SaveManager.Instance.SaveNotice(1);
        }
        else
        {
            GetPlayerState();
        }
    }

    void ChangeName()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
    }

    void RefreshName()
    {
        m_nameText.text = SaveManager.Instance.GetPlayerNetName();
    }

    void GotoAward()
    {
        m_honorReward.gameObject.SetActive(true);
    }

    #region Net
    void GetUid()
    {
        uint _cmd = 100000u;
        GetUidReq request = new GetUidReq();
        HttpUtility.Instance.HttpRequest(3, false, true, _cmd, request, ShowUid);
    }

    private void ShowUid(uint cmd, byte[] content)
    {
        GetUidRes response = PackCodec.Deserialize<GetUidRes>(content);
        if (response != null && response.status == 0)
        {
            // After a successful UID reply, the uid is stored and two item counts are set. The
            // statistics upload is then passed GetPlayerState as its callback, so the lobby
            // continues the same way as for a returning player.
            PlayerPrefs.SetInt("UID", response.uid);

            NetWorkUtil.Log(string.Empty + response.uid);

            ItemManager.instance.SetItemNum(404, 3);
            ItemManager.instance.SetItemNum(8012, 2);

            NetUtil.Instance.UploadStatistics(GetPlayerState);
        }
        else
        {
            // -2 stands for a reply that could not be deserialized; status is read only when the
            // response exists.
            PopUiManager.GetInstance().ShowNetError(response == null ? -2 : response.status);
        }
    }

    void GetPlayerInfo()
    {
        // The shop button goes through MainFunc.GotoNewShop, not through the honor-shop request
        // chain below.
        MainFunc.GotoNewShop((int)OperEntryShop.REIPTSTORE);
    }

    void OnGetPlayerInfo(uint cmd, byte[] content)
    {
        GetPlayerStateRes response = PackCodec.Deserialize<GetPlayerStateRes>(content);  //从服务器获取荣誉点数量
        if (response != null)
        {
            // A non-zero status does nothing here: no error is shown and the shop chain stops.
            if (response.status == 0)
            {
                CurrencyManager.Instance.SetHonor(response.player.honor, 48);
                CanGotoHonorShop();
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(response == null ? -2 : response.status);
        }

    }
    /// <summary>
    /// A locally saved order that was not uploaded is sent first; with none, the shop query runs at
    /// once.
    /// </summary>
    private void CanGotoHonorShop()
    {
        uint _cmd = 100008u;
        RMBSynPackgeReq request = SaveManager.Instance.GetUnUploadOrder();
        if (request != null)
        {
            HttpUtility.Instance.HttpRequest(3, false, true, _cmd, request, OnCanGotoHonorShop);
        }
        else
        {
            GotoHonorShop();
        }
    }
    private void OnCanGotoHonorShop(uint cmd, byte[] content)
    {
        RMBSynPackgeRes response = PackCodec.Deserialize<RMBSynPackgeRes>(content);
        if (response != null)
        {
            if (response.status == 0)
            {
                // The package id in the reply picks the kind of item to grant. On any parsed reply
                // the local order is deleted and the shop opens; if the reply is null, the order
                // is kept, a dialog is shown and the shop does not open.
                BuyManager.KindsInfo kindInfo = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)response.packge_info.packge_ID);
                BuyManager.GetInstance().AddItem(kindInfo, DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP);
                SaveManager.Instance.DeleteLocalOrder();
                GotoHonorShop();
            }
            else
            {
                SaveManager.Instance.DeleteLocalOrder();
                GotoHonorShop();
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "上次订单异常\n\n请联网拉取信息", false, 0);
        }

    }
    void GotoHonorShop()
    {
        uint _cmd = 100026u;
        QueryPackgeBuyNumReq request = new QueryPackgeBuyNumReq();
        // Package id 0 is sent in the purchase-count query.
        request.packge_id = 0;
        HttpUtility.Instance.HttpRequest(3, false, true, _cmd, request, OnGotoHonorShop);
    }

    void OnGotoHonorShop(uint cmd, byte[] content)
    {
        QueryPackgeBuyNumRes response = PackCodec.Deserialize<QueryPackgeBuyNumRes>(content);
        if (response != null)
        {
            if (response.status == 0)
            {
                DataReportManager.instance.ReportEnter(DataReportManager.EN_ITEMSOURCE.ITEM_PVPINTERFACE);
                HonorShopManager.Instance.SetGoodsBuyNum(response);
                // The shop object is created once and cached in MainFunc.HonorShop, then only
                // shown or hidden. Its canvas is given the main camera so it renders with that
                // camera.
                if (MainFunc.HonorShop == null)
                {
                    MainFunc.HonorShop = Instantiate(Resources.Load("PreLoadUI/UIHonorShop")) as GameObject;

                    //声明荣誉商城为2D sorting layer
                    Canvas can = MainFunc.HonorShop.GetComponent<Canvas>();
                    if (can != null)
                    {
                        can.worldCamera = MainSceneControl.Instance.MainCamera;
                    }
                    MainFunc.HonorShop.transform.localScale = Vector3.one;
                }
                m_root.SetActive(false);
                MainFunc.HonorShop.SetActive(true);
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(response == null ? -2 : response.status);
        }
    }
    #endregion
    /// <summary>
    /// The confirm button uploads statistics first, and EnterLevel runs as its callback.
    /// </summary>
    void GotoConfirm()
    {
        NetUtil.Instance.UploadStatistics(EnterLevel);
    }

    void GotoBattle()
    {
        PVP_Manager.Instance.GotoBattle();
    }

    void RefreshDivision()
    {
        int division = PVP_PublicMethod.GetDivision(m_score);
        m_divisionLogoImage.sprite = PVP_PublicMethod.GetDivisionLogo(division);
        m_divisionTypeImage.sprite = PVP_PublicMethod.GetDivisionType(division);
        m_divisionLvImage.sprite = PVP_PublicMethod.GetDivisionTLv(division);
    }

    /// <summary>
    /// Debug only: a uid that parses as an int starts a revenge battle, for example "123" gives
    /// Revenge(123). Empty or non-numeric text throws in int.Parse and falls back to a normal
    /// attack.
    /// </summary>
    void EnterLevel()
    {
        if (FunctionSwitch.m_isDebug)
        {
            Transform node = transform.Find("otheruid");
            InputField otherUid = node.GetComponent<InputField>();
            string uid = otherUid.text;
            try
            {
                int id = int.Parse(uid);
                Revenge(id);
            }
            catch
            {
                NormalAttack();
            }
        }
        else
        {
            NormalAttack();
        }
    }

    void NormalAttack()
    {
        GlobalData.m_ExitToFrom = 1;
        uint _cmd = 100018u;
        EnterLevelReq request = new EnterLevelReq();
        request.player = new UserInfo();
        request.player.uid = SaveManager.Instance.GetUID();
        request.clientinfo = PVP_PublicMethod.GetClientInfo();
        // The level number is the saved "maxPvp1" play count plus one; for example, 4 saved plays
        // send 5.
        request.fort_level_num = SaveManager.Instance.GetPlayCounts("maxPvp1") + 1;
        request.battle_type = 0;
        // Battle type 0 is also stored in PVPData so later battle code can read it.
        PVPData.Instance.BattleType = request.battle_type;
        HttpUtility.Instance.HttpRequest(6, false, true, _cmd, request, OnEnterLevel);
    }

    void Revenge(int uid)
    {
        uint _cmd = 100028u;
        TakeRevengeReq request = new TakeRevengeReq();
        request.attack = new UserInfo();
        request.attack.uid = SaveManager.Instance.GetUID();
        request.defend = new UserInfo();
        request.defend.uid = uid;
        request.battle_id = 0;
        request.fort_level_num = SaveManager.Instance.GetPlayCounts("maxPvp1") + 1;
        HttpUtility.Instance.HttpRequest(6, false, true, _cmd, request, OnRevenge);
    }

    /// <summary>
    /// On failure the rank grid is swapped for the network error and reconnect button; that button
    /// calls GetRanksInfo, which restores the grid on success.
    /// </summary>
    private void OnEnterLevel(uint _cmd, byte[] _content)
    {
        bool _isSuccess = PVP_PublicMethod.EnterLevel(_cmd, _content);
        if (!_isSuccess)
        {
            m_rankGrid.gameObject.SetActive(false);
            m_netError.SetActive(true);
            m_connectButton.gameObject.SetActive(true);
        }
    }

    private void OnRevenge(uint _cmd, byte[] _content)
    {
        bool _isSuccess = PVP_PublicMethod.Revenge(_cmd, _content);
        if (!_isSuccess)
        {
            m_rankGrid.gameObject.SetActive(false);
            m_netError.SetActive(true);
            m_connectButton.gameObject.SetActive(true);
        }
    }

    void GetPlayerState()
    {
        NetUtil.Instance.GetPlayerState(ShowState);
    }

    void ShowState(uint _cmd, byte[] _content)
    {
        GetPlayerStateRes response = PackCodec.Deserialize<GetPlayerStateRes>(_content);
        if (response != null)
        {
            // The name check comes before the status check: with no network name, the nickname
            // popup opens and nothing else is filled.
            if (string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
            }
            else
            {
                if (response.status == 0)
                {
                    PVPData.Instance.NetPlayerUserInfo = response.player;
                    m_score = (int)response.player.score;
                    m_scoreText.text = m_score.ToString();
                    // The server rank starts at zero and is shown plus one, so 0 becomes 1; the
                    // same value is stored in PVPData.
                    m_rankText.text = (response.player.rank + 1).ToString();
                    PVPData.Instance.PlayerRank = response.player.rank + 1;
                    m_nameText.text = SaveManager.Instance.GetPlayerNetName();
                    m_noticeText.text = pvp_rule.Instance().get(0, "Little_des").Replace("&", "\n");

                    BaseManager.Instance.PlunderNumber = (int)response.player.rob_max;  //抢夺随机上限

                    // Shows min(honor_max, point_honor_max) over point_honor_max; for example, 120
                    // and 100 give "100/100", while 30 and 100 give "30/100".
                    int honor_max = response.player.honor_max;
                    int honor_max2 = response.player.point_honor_max;
                    if (honor_max >= honor_max2)
                    {
                        honor_max = honor_max2;
                    }
                    m_honorText.text = string.Format("{0}/{1}", honor_max, honor_max2);

                    RefreshDivision();

                    GetRanksInfo();

                    m_root.SetActive(true);
                    m_modeSelection.SetActive(false);
                    // A saved division of 0 counts as unset and is seeded with the current one, so
                    // the first visit never shows the popup. Later visits show it and send
                    // DIVISION_UPDATE whenever the divisions differ, since the saved value is not
                    // updated here.
                    if (SaveManager.Instance.GetPlayerDivision() == 0)
                    {
                        SaveManager.Instance.SavePlayerDivision(PVP_PublicMethod.GetDivision(response.player.score));
                    }

                    if (PVP_PublicMethod.GetDivision(response.player.score) != SaveManager.Instance.GetPlayerDivision())
                    {
                        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_DivisionUpdate, true);
                        vp_GlobalEvent<int>.Send(EventName.DIVISION_UPDATE, PVP_PublicMethod.GetDivision(response.player.score));
                    }
                }
                else
                {
                    // The response is non-null on this branch, so its real status is shown.
                    PopUiManager.GetInstance().ShowNetError(response == null ? -2 : response.status);
                }
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(response == null ? -2 : response.status);
        }
    }

    #region 排行相关
    public void GetRanksInfo()
    {
        PVP_RankManager.Instance.CallRanks(ReceiveRanksInfo, true);
    }

    private void ReceiveRanksInfo(JSONNode node)
    {
        if (PVP_RankManager.Instance.IsHttpSucess(node))
        {
            m_titleText.text = node["rank_name"].Value;
            m_rankData.Clear();
            // "ranks" holds a JSON string that is parsed a second time. The literal "null" means
            // there are no entries, so the list stays empty after Clear and RefreshRank leaves the
            // grid empty.
            if (node["ranks"].Value != "null")
            {
                JSONArray rankList = JSON.Parse(node["ranks"].Value) as JSONArray;
                for (int i = 0; i < rankList.Count; i++)
                {
                    JSONNode data = rankList[i];
                    PVP_RankData rank = new PVP_RankData();
                    rank.m_name = data["name"].Value;
                    // Ranks from the server start at zero; the +1 makes them display from 1.
                    rank.m_rank = data["rank"].AsInt + 1;
                    rank.m_score = data["score"].AsInt;
                    m_rankData.Add(rank);
                }
            }
            m_rankGrid.gameObject.SetActive(true);
            m_netError.gameObject.SetActive(false);
            m_connectButton.gameObject.SetActive(false);
            RefreshRank();
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "联网失败\n\n请联网拉取信息", false, 0);
            m_rankGrid.gameObject.SetActive(false);
            m_netError.SetActive(true);
            m_connectButton.gameObject.SetActive(true);
        }
    }

    private void RefreshRank()
    {
        // Destroy takes effect at the end of the frame, so childCount and GetChild stay stable
        // while this loop removes the old rows.
        for (int j = 0; j < m_rankGrid.transform.childCount; j++)
        {
            Destroy(m_rankGrid.transform.GetChild(j).gameObject);
        }

        int showCount = 0;
        if (m_rankData.Count > m_maxShowNum)
        {
            showCount = m_maxShowNum;
        }
        else
        {
            showCount = m_rankData.Count;
        }
        for (int i = 0; i < showCount; ++i)
        {
            GameObject item = Instantiate(RankItem) as GameObject;
            item.transform.SetParent(m_rankGrid.transform);
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.GetComponent<PVP_RankItem>().RefreshData(m_rankData[i]);
        }
    }
    #endregion

    /// <summary>
    /// 跳转到要塞武器合成页面
    /// </summary>
    void WeaponComposition()
    {
        GlobalData.m_ExitToFrom = 1;
        AudioMusicManager.PlayEffectByID("UI_button");
        uint _cmd = 100034u;
        GetGunDebrisReq request = new GetGunDebrisReq();
        request.uid = SaveManager.Instance.GetUID();
        HttpUtility.Instance.HttpRequest(3, false, true, _cmd, request, OnWeaponComposition);
    }

    void OnWeaponComposition(uint cmd, byte[] content)
    {
        GetGunDebrisRes response = PackCodec.Deserialize<GetGunDebrisRes>(content);
        if (response != null)
        {
            if (response.status == 0)
            {
                WeaponCompositionManager.Instance.InitData(response);
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_WeaponComposition, true);
                // Only on status 0: the flag is cleared in memory and in ObscuredPrefs, and the
                // red dot is hidden to match.
                GlobalData.m_haveNewFrag = false;
                m_compositionRedGo.SetActive(GlobalData.m_haveNewFrag);
                ObscuredPrefs.SetBool("have_new_frag", false);
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(response == null ? -2 : response.status);
        }
    }
}
