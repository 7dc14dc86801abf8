/*
 * Drives the screen for two daily-limited golden modes and their ranking activity. Awake caches
 * child widgets by path and selects the first mode. OnEnable starts a one-time chain of server
 * queries (activity control, then ranks for each mode) and wires the button handlers, which
 * OnDisable removes again. Selecting a mode through the _CurModeType setter also writes
 * GoldenStatic.m_curModeType and the matching activity type, so the start button, score upload and
 * rank queries all act on that selection. UpdateModelData fills rules, rewards, score and a pooled
 * ranking list from the cached query result, and ActiveDefault replaces them with a status message
 * when the query failed or the activity is closed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Boomlagoon.JSON;
using System;
using BestHTTP;

public class GoldenCanvas : MonoBehaviour {

    #region 界面元素
    /// <summary>
    /// Activity type derived from the current mode. The _CurModeType setter keeps it in step, and
    /// it is the key for every activity lookup in UpdateModelData and for the phone upload event.
    /// </summary>
    public PopGiftManager.ActiveType m_curActiveType;

    Button m_goldButton;
    Button m_crackButton;

    Text m_blastText;
    Text m_zombieText;
    Text m_crackText;
    Text m_goldText;

    GameObject m_goldLock;
    GameObject m_crackLock;
    GameObject m_zombieLock;
    GameObject m_blastLock;

    [SerializeField]
    Text m_playerNickNameText;
    Text m_ContentT;
    Text m_TulesTextT;
    Text m_integralT;
    Text m_RankingListTagT;
    Text m_IntegralTagT;
    Transform m_trans;
    Transform m_rankingItem;
    GameObject m_GridContG;

    Button m_StartGameB;
    Button m_NameButtonB;
    Button m_NetworkB;
    Button m_UploadB;
    Button m_refreshB;
    Button m_mobileNumberB;
    List<GoldenRankingItem> m_RankingListItem;
    Transform m_effectCrack;
    Transform m_effectGold;

    Text m_marchContentT;



    #endregion 界面元素

    #region 属性
    public EN_MODETYPE _CurModeType {
        get { return m_curModeType; }
        // Three writes in one: the static copy lets GoldenStatic.AddFightNum act on the mode
        // chosen here, and m_curActiveType must follow so that rank data matches the selected
        // mode.
        set { GoldenStatic.m_curModeType = value; m_curModeType = value; m_curActiveType = PopGiftManager.ModeToAct(value);}
    } 
    #endregion 属性
    EN_MODETYPE m_curModeType;

    /// <summary>
    /// Each Find path must match the prefab hierarchy. A missing child makes Find return null, and
    /// the chained GetComponent or gameObject access then throws here, before OnEnable runs.
    /// </summary>
    void Awake() {
        m_trans = transform;

        m_goldButton = m_trans.Find("model/model/GoldButton").GetComponent(typeof(Button)) as Button;
        m_crackButton = m_trans.Find("model/model/CrackButton").GetComponent(typeof(Button)) as Button;
        m_StartGameB = m_trans.Find("StartGame").GetComponent(typeof(Button)) as Button;
        m_NameButtonB = m_trans.Find("name/NameButton").GetComponent(typeof(Button)) as Button;
        m_NetworkB = m_trans.Find("RankingList/Network").GetComponent(typeof(Button)) as Button;
        m_UploadB = m_trans.Find("Rules/Upload").GetComponent(typeof(Button)) as Button;
        m_refreshB = m_trans.Find("name/refreshbutton").GetComponent(typeof(Button)) as Button;
        m_mobileNumberB = transform.Find("Rules/mobileNumber").GetComponent(typeof(Button)) as Button;

        m_blastText = m_trans.Find("model/model/BlastButton/Text").GetComponent(typeof(Text)) as Text;
        m_zombieText = m_trans.Find("model/model/ZombieButton/Text").GetComponent(typeof(Text)) as Text;
        m_crackText = m_trans.Find("model/model/CrackButton/Text").GetComponent(typeof(Text)) as Text;
        m_goldText = m_trans.Find("model/model/GoldButton/Text").GetComponent(typeof(Text)) as Text;

        m_playerNickNameText = m_trans.Find("name/nameText").GetComponent<Text>();

        m_ContentT = m_trans.Find("Rules/AwardsShow/mask/Content").GetComponent(typeof(Text)) as Text;
        m_TulesTextT = m_trans.Find("Rules/Tules/TulesText").GetComponent(typeof(Text)) as Text;
        m_integralT = m_trans.Find("Rules/integral").GetComponent(typeof(Text)) as Text;
        m_RankingListTagT = m_trans.Find("RankingList/tag/RankingListTag").GetComponent(typeof(Text)) as Text;
        m_IntegralTagT = m_trans.Find("RankingList/tag/IntegralTag").GetComponent(typeof(Text)) as Text;


        m_marchContentT = transform.Find("marchInfo/ruleDesc/scrollrect/Content").GetComponent(typeof(Text)) as Text;

        m_goldLock = m_trans.Find("model/model/GoldButton/Lock").gameObject;
        m_crackLock = m_trans.Find("model/model/CrackButton/Lock").gameObject;
        m_zombieLock = m_trans.Find("model/model/ZombieButton/Lock").gameObject;
        m_blastLock = m_trans.Find("model/model/BlastButton/Lock").gameObject;

        m_GridContG = m_trans.Find("RankingList/list/GridCont").gameObject;

        m_effectCrack = transform.Find("model/model/CrackButton/effectCrack");
        m_effectGold = transform.Find("model/model/GoldButton/effectGold");

        m_rankingItem = transform.Find("RankingList/list/GridCont/rankingItem");
        // The default selection goes through the setter, so the static mode and the activity type
        // are both set before the first Refresh in OnEnable.
        _CurModeType = EN_MODETYPE.E_Golden1;
        m_RankingListItem = new List<GoldenRankingItem>();

        m_effectCrack.gameObject.SetActive(false);
        m_effectGold.gameObject.SetActive(false);

        m_mobileNumberB.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs each time the screen is shown. Refresh draws from cached data right away, while
    /// RefreshActiveCollocate may start a network chain whose final callback redraws again.
    /// Listeners are added here and cleared in OnDisable, so repeated enable/disable cycles do not
    /// stack handlers.
    /// </summary>
    void OnEnable () {
        RefreshActiveCollocate();
        Refresh();
        vp_TargetEvent.Register(m_trans, EventName.MAINMENUBACK,
                                new Action(OnBackMain));
        // Any player data change redraws counts, name and rank panel, including the changes
        // GoldenStatic sends after a purchase or a daily reset.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, new vp_GlobalCallback(Refresh));

        m_goldButton.onClick.AddListener(EnterGoldenFactory);
        m_crackButton.onClick.AddListener(EnterCrackShoot);
        m_UploadB.onClick.AddListener(ResponseUpload);
        m_NetworkB.onClick.AddListener(ResponseNetwork);
        m_refreshB.onClick.AddListener(this.RefreshRankingList);
        m_StartGameB.onClick.AddListener(this.ResponseStartGame);
        m_NameButtonB.onClick.AddListener(this.ResponseNameButton);
        m_mobileNumberB.onClick.AddListener(ResponseMobileNumber); 
    }

    void OnDisable () {
        vp_TargetEvent.Unregister(m_trans, EventName.MAINMENUBACK, new Action(OnBackMain));
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, new vp_GlobalCallback(Refresh));

        m_goldButton.onClick.RemoveAllListeners();
        m_crackButton.onClick.RemoveAllListeners();

        m_NameButtonB.onClick.RemoveAllListeners();
        m_StartGameB.onClick.RemoveAllListeners();
        m_UploadB.onClick.RemoveAllListeners();
        m_NetworkB.onClick.RemoveAllListeners();
        m_refreshB.onClick.RemoveAllListeners();
        m_mobileNumberB.onClick.RemoveAllListeners();

        // Drops the callback of a pending server time request, so a late reply does not open
        // dialogs or start a battle after this screen has closed.
        GoldenStatic.emptyRequest();
    }

    /// <summary>
    /// Set while the query chain is in flight and cleared only in InitRankingList, which the chain
    /// reaches at its end. A second OnEnable before that point does not start another chain.
    /// </summary>
    bool isinit = false;

    void RefreshActiveCollocate()
    {
        if (isinit) return;
        isinit = true;

        // Chain order is activity control, then ranks for E_Golden1, then ranks for E_Golden2,
        // then InitRankingList. The intermediate steps ignore the status they receive, so a
        // failure only shows up in the final call.
        PopGiftManager.Internals.GetActiveControl(RefreshActiveInfo1);
    }

    void RefreshActiveInfo1(PopGiftManager.ActiveNetStatus NetStatus)
    {
        PopGiftManager.Internals.GetQueryRank(EN_MODETYPE.E_Golden1, true, RefreshActiveInfo2);
    }

    void RefreshActiveInfo2(PopGiftManager.ActiveNetStatus NetStatus)
    {
        PopGiftManager.Internals.GetQueryRank(EN_MODETYPE.E_Golden2, true, InitRankingList);
    }

    private void OnBackMain() {
        MainFunc.back();
    }

    void Refresh() {
        selected(_CurModeType);
        RefreshName();
        ModeRefresh();

        // The retry button stays hidden on a plain redraw; only ActiveDefault shows it, after a
        // link failure.
        m_NetworkB.gameObject.SetActive(false);

        UpdateModelData();
    }

    /// <summary>
    /// The label shows the stored remaining times. When the stored entry date for a mode is not
    /// today, it shows 1 instead, the value a new day gives. Example: 0 times left with the last
    /// entry yesterday shows "剩余次数：1".
    /// </summary>
    void ModeRefresh() {
        m_goldText.text = "剩余次数：" + SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden1).ToString();
        m_crackText.text = "剩余次数：" + SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden2).ToString();

        if (DateTime.Now.Date != SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden1).Date)
        {
            m_goldText.text = "剩余次数：1";
        }
        if (DateTime.Now.Date != SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden2).Date)
        {
            m_crackText.text = "剩余次数：1";
        }
    }

    /// <summary>
    /// A mode counts as open when the activity system is on and its state is 1 or 3. Any other
    /// state, or activity control being off, gives false.
    /// </summary>
    bool IsOpen(EN_MODETYPE type)
    {
        if (PopGiftManager.Internals.ActiveControls.m_IsActiveControl)
        {
            int state = (int)PopGiftManager.Internals.ActiveControls.
                                            GetActiveInfo(PopGiftManager.ModeToAct(type)).m_state;
            if (state == 1 || state == 3) // 1是进行中且开始result不为空（摘要）; 3领奖界面开启中
            {
                return true;
            }
        }
        return false;
    }

    #region 页面跳转接口

    /// <summary>
    /// 金币工厂点击入口回应
    /// </summary>
    void EnterGoldenFactory() {
        selected(EN_MODETYPE.E_Golden1);
        UpdateModelData();
    }

    void EnterCrackShoot() {
        selected(EN_MODETYPE.E_Golden2);
        UpdateModelData();
    }

    /// <summary>
    /// Only E_Golden1 and E_Golden2 toggle the lock overlays and highlight effects. Any other mode
    /// updates the property but leaves the visuals as they were. The zombie and blast locks are not
    /// touched here.
    /// </summary>
    void selected(EN_MODETYPE _type)
    {
        _CurModeType = _type;
        switch (_type)
        { 
            case EN_MODETYPE.E_Golden1:
                m_goldLock.SetActive(false);
                m_crackLock.SetActive(true);
                m_effectCrack.gameObject.SetActive(false);
                m_effectGold.gameObject.SetActive(true);
                break;
            case EN_MODETYPE.E_Golden2:
                m_goldLock.SetActive(true);
                m_crackLock.SetActive(false);
                m_effectCrack.gameObject.SetActive(true);
                m_effectGold.gameObject.SetActive(false);
                break;
        }
    }
    void ResponseStartGame()
    {
        // The entry rules (remaining times, server date check, purchase) are left to GoldenStatic.
        GoldenStatic.EnterGoledn(_CurModeType);
    }

    void ResponseNameButton()
    {
    }

    void RefreshName()
    {
        // A stored network name wins. The rank data nickname is used only when there is no network
        // name, and the name row is hidden when both are empty. The row is shown whenever a
        // name is set.
        if (String.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
        {
            if (String.IsNullOrEmpty(RankManager.Instance.PlayerRankData.m_nikeName))
            {
                m_playerNickNameText.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_playerNickNameText.transform.parent.gameObject.SetActive(true);
                m_playerNickNameText.text = RankManager.Instance.PlayerRankData.m_nikeName;
            }
        }
        else
        {
            m_playerNickNameText.transform.parent.gameObject.SetActive(true);
            m_playerNickNameText.text = SaveManager.Instance.GetPlayerNetName();
        }
    }
    #endregion 页面跳转接口
    #region  界面内应数据处理
    /// <summary>
    /// 初始化列表序列
    /// </summary>
    /// <param name="NetStatus"></param>
    public void InitRankingList(PopGiftManager.ActiveNetStatus NetStatus)
    {
        // Final step of the query chain and the target of manual rank refreshes. Clearing isinit
        // here lets the next OnEnable query again. Success redraws from the cached data; any other
        // status goes to ActiveDefault.
        isinit = false;
        switch (NetStatus)
        {
            case PopGiftManager.ActiveNetStatus.Successful:
                UpdateModelData();
                break;
            default:
                ActiveDefault(NetStatus);
                break;
        }
    }

    /// <summary>
    /// 查询成功界面内容加载
    /// </summary>
    public void UpdateModelData()
    {
        // Reads the cached query for the current activity type, so it can be called without a
        // network round trip, as the mode buttons do.
        PopGiftManager.ActiveQueryRank QueryRankInfo = PopGiftManager.Internals.GetActiveQueryRanks(m_curActiveType);

        m_NetworkB.gameObject.SetActive(false);
        m_UploadB.gameObject.SetActive(PopGiftManager.Internals.ActiveControls.GetActiveInfo(m_curActiveType).IsInOpen());

        // The phone number button is shown only when the activity's m_GetMobilephone equals 1 and
        // the player's score is neither empty nor "0". Example: a score of "0" hides the button
        // even when the flag is 1.
        bool m_mobileNumberState = (int)PopGiftManager.Internals.ActiveControls.
                                GetActiveInfo(m_curActiveType).m_GetMobilephone == 1;
        string score = (string)QueryRankInfo.My_rank.m_score;
        bool MyRankState = false;
        if (score != null && score.Length > 0 && score != "0")
        {
            MyRankState = true;
        }
        
        if (m_mobileNumberState && MyRankState != false)
        {
            m_mobileNumberB.gameObject.SetActive(true);
        }
        else
        {
            m_mobileNumberB.gameObject.SetActive(false);
        }

        // The list is drawn only when the query has been initialised and the activity is open or
        // in its reward phase. Otherwise the panel shows the not-open message.
        if (QueryRankInfo.m_IsInit)
        {
            if (PopGiftManager.Internals.ActiveControls.GetActiveInfo(m_curActiveType).IsInOpen()
                || PopGiftManager.Internals.ActiveControls.GetActiveInfo(m_curActiveType).IsInReward())
            {
                // Rows are pooled. All existing rows are hidden first, then the leading entries
                // reuse them, and any extra entries clone the rankingItem template. Example: with
                // 5 pooled rows, 8 entries reuse 5 rows and create 3; 3 entries leave rows 4 and 5
                // hidden. Rows are never destroyed.
                int count = m_RankingListItem.Count;
                m_GridContG.SetActive(true);
                for(int i = 0; i < count; i++)
                {
                    m_RankingListItem[i].gameObject.SetActive(false);
                }

                for(int i = 0; i < QueryRankInfo.Query_rank_list.Count; i++)
                {
                    if (i < count)
                    {
                        m_RankingListItem[i].gameObject.SetActive(true);
                        m_RankingListItem[i].executeInit(QueryRankInfo.Query_rank_list[i]);
                    }
                    else
                    {
                        GameObject obj = (GameObject)Instantiate(m_rankingItem.gameObject);
                        // SetParent keeps world position and scale by default, so the clone's
                        // anchored position and scale are reset right after to fit the grid.
                        obj.transform.SetParent(m_GridContG.transform);
                        RectTransform rectTrans = obj.transform as RectTransform;
                        rectTrans.anchoredPosition3D = Vector3.zero;
                        rectTrans.localScale = Vector3.one;
                        obj.SetActive(true);
                        GoldenRankingItem item = (GoldenRankingItem)obj.GetComponent(typeof(GoldenRankingItem));
                        item.executeInit(QueryRankInfo.Query_rank_list[i]);
                        m_RankingListItem.Add(item);
                    }
                }

                m_TulesTextT.text = (string)QueryRankInfo.RankDetailInfos.rule;
                m_ContentT.text = (string)QueryRankInfo.RankDetailInfos.reward_rule;

                // The score text, list title and column tag all use the currency label of the
                // current mode.
                string modelname = Modelname(_CurModeType);

                m_integralT.text = string.Format("累计{0}:{1}", modelname, QueryRankInfo.My_rank.m_score);
                m_RankingListTagT.text = string.Format("{0}排行榜", modelname);
                m_IntegralTagT.text = string.Format("{0}数量", modelname);
                m_marchContentT.text = (string)QueryRankInfo.RankDetailInfos.rule;
            }
            else
            {
                ActiveDefault(PopGiftManager.ActiveNetStatus.ActiveNotOpen);
            }
        }
        else
        {
            // 活动未开启
            ActiveDefault(PopGiftManager.ActiveNetStatus.ActiveNotOpen);
        }
    }

    /// <summary>
    /// The label comes from the _CurModeType property. Modes outside E_Golden1 to E_Golden4 give an
    /// empty string.
    /// </summary>
    string Modelname(EN_MODETYPE _curModeType)
    {
        string modelname = string.Empty;
        switch (_CurModeType)
        {
            case EN_MODETYPE.E_Golden1:
                modelname = "金币";
                break;
            case EN_MODETYPE.E_Golden2:
                modelname = "钻石";
                break;
            case EN_MODETYPE.E_Golden3:
                modelname = "金币";
                break;
            case EN_MODETYPE.E_Golden4:
                modelname = "金币";
                break;
        }
        return modelname;
    }

    void ResponseMobileNumber()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PhoneBoard, true);
        // Sends the activity type of the current mode to the phone board right after showing it.
        vp_GlobalEvent<PopGiftManager.ActiveType>.Send(EventName.PHONE_UPLOAD_ACTIVEM, m_curActiveType);
    }

    void RefreshRankingList()
    {
        PopGiftManager.Internals.GetQueryRank(_CurModeType, true, InitRankingList);
    }

    void ResponseUpload()
    {
        // After an upload, success changes nothing on screen, and failures go through
        // ActiveDefault.
        PopGiftManager.Internals.UploadRankScore(_CurModeType, OnUpload);
    }

    void OnUpload(PopGiftManager.ActiveNetStatus NetStatus)
    {
        switch (NetStatus)
        {
            case PopGiftManager.ActiveNetStatus.Successful:
                break;
            default:
                ActiveDefault(NetStatus);
                break;
        }
    }

    void ResponseNetwork()
    {
        // Retry button handler. It sends the same query as the refresh button, and InitRankingList
        // handles the result.
        PopGiftManager.Internals.GetQueryRank(_CurModeType, true, InitRankingList);
    }

    /// <summary>
    /// Replaces the rank panel with a status message. Only link failure and not-open are handled:
    /// link failure also shows the retry button, while not-open hides it. The integral tag is reset
    /// for every status.
    /// </summary>
    void ActiveDefault(PopGiftManager.ActiveNetStatus NetStatus)
    {
        switch (NetStatus)
        {
            case PopGiftManager.ActiveNetStatus.NetLinkFailure:
                m_TulesTextT.text = "网络链接失败!";
                m_ContentT.text = "网络链接失败!";
                m_integralT.text = "网络链接失败!";
                m_RankingListTagT.text = "网络链接失败!";
                m_UploadB.gameObject.SetActive(false);
                m_GridContG.SetActive(false);
                m_NetworkB.gameObject.SetActive(true);
                break;
            case PopGiftManager.ActiveNetStatus.ActiveNotOpen:
                m_TulesTextT.text = "活动未开启!";
                m_ContentT.text = "活动未开启!";
                m_integralT.text = "活动未开启!";
                m_RankingListTagT.text = "活动未开启";
                m_GridContG.SetActive(false);
                m_UploadB.gameObject.SetActive(false);
                m_NetworkB.gameObject.SetActive(false);
                break;
        }
        m_IntegralTagT.text = "数量";
    }
    #endregion 界面内应数据处理
}
