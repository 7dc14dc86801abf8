/*
 * Keeps the client side of timed events: it loads the event schedule from the server, checks
 * whether an event is open or in its reward window, fetches leaderboards, uploads accumulated
 * scores and fetches rank rewards. Each request goes out through HttpUtility.Instance.HttpRequest
 * and comes back to a matching On handler. The handler deserializes the reply with PackCodec,
 * updates the cached schedule or the per-type ActiveQueryRank entry, and then calls the callback
 * stored when the request was sent. All four kinds of request share one busy flag, so a request
 * made while it is set is mostly dropped without calling its callback. IsActiveOpen reports
 * NetLinkFailure until GetActiveControl has loaded the schedule, so no score upload or reward
 * request can be sent before then. Scores and fight counts live in SaveManager keyed by event
 * type, and loading the schedule resets them when the server sends a new event id.
 */
using UnityEngine;
using Network;
using static GameDefine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

/// <summary>
/// Normally reached through the lazily created Internals instance; the public constructor also
/// allows separate instances, each with its own busy flag and caches.
/// </summary>
public class PopGiftManager
{
    /// <summary>
    /// Receives the outcome of a request; it is called at most once per accepted request, and not
    /// at all when a request is dropped because another is in flight.
    /// </summary>
    public delegate void Callback(ActiveNetStatus NetStatus);
    #region 变量常量
    private static PopGiftManager internals = null;
    private ActiveControl m_activeControl = null;
    /// <summary>
    /// Busy flag shared by schedule, leaderboard, upload and reward requests; it is set when a
    /// request is sent and cleared in the reply handler before the callback runs.
    /// </summary>
    ObscuredBool m_isGetActiveProcess = false;
    /// <summary>
    /// Per-event-type leaderboard cache; inside this class, entries are added only by the
    /// leaderboard reply handler and the upload reply handler.
    /// </summary>
    private Dictionary<ActiveType, ActiveQueryRank> m_ActiveQueryRanks_Dic;

    #region 请求相关回调方法相关参数

    /// <summary>
    /// 活动通知回调
    /// </summary>
    Callback m_CurControlCallback = null;

    /// <summary>
    /// 请求通知回调
    /// </summary>
    ActiveType m_CurQueryActiveType;
    Callback m_CurQueryCallback = null;

    /// <summary>
    /// 分数上传回调
    /// </summary>
    ActiveType m_CurUploadActiveType;
    Callback m_CurUploadCallback = null;


    /// <summary>
    /// 领取奖励回调
    /// </summary>
    ActiveType m_CurRankRewardActiveType;
    Callback m_CurRankRewardCallback = null;


    #endregion

    #endregion
    #region 构造函数

    public PopGiftManager()
    {

    }
    #endregion
    public static PopGiftManager Internals
    {
        get
        {
            // Created on first read; assigning null makes the next read create a fresh instance
            // with empty caches and a cleared busy flag.
            if (internals == null)//未初始化 先分配一个空间
            {
                internals = new PopGiftManager();
            }
            return internals;
        }
        set
        {
            internals = value;
        }
    }


    /// <summary>
    /// Lazily created schedule holder; replacing it discards the loaded schedule together with its
    /// loaded flag.
    /// </summary>
    public ActiveControl ActiveControls
    {
        get
        {
            if (m_activeControl == null)
            {
                m_activeControl = new ActiveControl();
            }
            return m_activeControl;
        }
        set
        {
            m_activeControl = value;
        }
    }




    /// <summary>
    /// Lazily created; replacing it drops all cached leaderboards, while scores already saved in
    /// SaveManager remain.
    /// </summary>
    public Dictionary<ActiveType, ActiveQueryRank> ActiveQueryRanks
    {
        get
        {
            if (m_ActiveQueryRanks_Dic == null)
            {
                m_ActiveQueryRanks_Dic = new Dictionary<ActiveType, ActiveQueryRank>();
            }
            return m_ActiveQueryRanks_Dic;
        }
        set
        {
            m_ActiveQueryRanks_Dic = value;
        }
    }




    /// <summary>
    /// Returns the cached entry, or a fresh one that is not stored in the dictionary, so callers
    /// always get a non-null value without growing the cache.
    /// </summary>
    public ActiveQueryRank GetActiveQueryRanks(ActiveType _activeType)
    {
        if (ActiveQueryRanks.ContainsKey(_activeType) == true)
        {
            return ActiveQueryRanks[_activeType];
        }
        // The new entry is given the asked type, so its score reads come from that type's storage.
        ActiveQueryRank _activeInfo = new ActiveQueryRank();
        _activeInfo.m_ActiveType = _activeType;
        return _activeInfo;
    }


    /// <summary>
    /// Builds a missing entry through GetActiveQueryRanks and stores it, so later indexer access
    /// for that type cannot miss.
    /// </summary>
    private void EnsureActiveQueryRank(ActiveType _activeType)
    {
        if (ActiveQueryRanks.ContainsKey(_activeType) == false)
        {
            ActiveQueryRanks.Add(_activeType, GetActiveQueryRanks(_activeType));
        }
    }

    /// <summary>
    /// Reads through the entry's _TotalScore, which reloads the saved value on every read; without
    /// a cached entry it returns 0 even when a saved score exists.
    /// </summary>
    public ObscuredInt GetTotalScore(ActiveType _activeType)
    {
        if (ActiveQueryRanks.ContainsKey(_activeType))
        {
            return ActiveQueryRanks[_activeType]._TotalScore;
        }
        return 0;
    }

    /// <summary>
    /// Adds Score to the saved total only when the type already has a cached entry, then always
    /// tries an upload whose callback ignores the outcome. Example: saved 40 and Score 10 give 50,
    /// and UploadRankScore sends 50 if the event is open; a parsed reply, accepted or rejected,
    /// then resets the saved total to 0.
    /// </summary>
    public void SetTotalScore(ActiveType _activeType, ObscuredInt Score)
    {
        if(ActiveQueryRanks.ContainsKey(_activeType))
        {
            ActiveQueryRanks[_activeType]._TotalScore += Score;
        }
        UploadRankScore(_activeType, (_netStatus) =>
        {

        });
    }

    /// <summary>
    /// Returns the fight count cached in the entry, which is loaded from SaveManager on its first
    /// read; returns 0 when the type has no entry.
    /// </summary>
    public ObscuredInt GetTotalFightNum(ActiveType _activeType)
    {
        if (ActiveQueryRanks.ContainsKey(_activeType))
        {
            return ActiveQueryRanks[_activeType]._TotalFightNum;
        }
        return 0;
    }
    /// <summary>
    /// Increments and saves the fight count only for a cached entry; unlike SetTotalScore, it sends
    /// nothing to the server.
    /// </summary>
    public void SetTotalFightNum(ActiveType _activeType)
    {
        if (ActiveQueryRanks.ContainsKey(_activeType))
        {
            ActiveQueryRanks[_activeType]._TotalFightNum += 1;
        }
    }



    #region 外部调用方法orMode方法

    /// <summary>
    /// These overloads map a game mode to an event type with ModeToAct and forward the call; modes
    /// without a mapping are forwarded as EnmActiveTypeInit.
    /// </summary>
    public void GetQueryRank(EN_MODETYPE _activeType, bool is_detail, Callback _demandCallback)
    {
        GetQueryRank(ModeToAct(_activeType), is_detail, _demandCallback);
    }

    public void UploadRankScore(EN_MODETYPE _activeType, Callback _Callback)
    {
        UploadRankScore(ModeToAct(_activeType), _Callback);
    }

    public void GetRankReward(EN_MODETYPE _activeType, Callback _Callback)
    {
        GetRankReward(ModeToAct(_activeType), _Callback);
    }
    /// <summary>
    /// Only E_Golden1 and E_Golden2 map to an event type (Gold and Diamonds); every other mode,
    /// including modes not listed, returns EnmActiveTypeInit.
    /// </summary>
    public static ActiveType ModeToAct(EN_MODETYPE _modeType)
    {
        ActiveType _activeType = ActiveType.EnmActiveTypeInit;
        switch (_modeType)
        {
            case EN_MODETYPE.E_Golden1://黄游铜钱
                _activeType = ActiveType.EnmActiveTypeGold;
                break;
            case EN_MODETYPE.E_Golden2://黄游元宝
                _activeType = ActiveType.EnmActiveTypeDiamonds;
                break;
            case EN_MODETYPE.E_Golden3:// 黄游轮回

                break;
            case EN_MODETYPE.E_Golden4://黄游塔防
 
                break;
            case EN_MODETYPE.E_Golden5:
 
                break;
            case EN_MODETYPE.E_PvpAsyn:

                break;
            case EN_MODETYPE.E_Pve:

                break;
            case EN_MODETYPE.E_Adventure://黄游通宝(闯魂)
            case EN_MODETYPE.E_Infinite://黄游轮回
                break;
        }
        return _activeType;
    }

    #endregion
    #region 活动开放判定

    /// <summary>
    /// Derives the status from the loaded schedule: not loaded gives NetLinkFailure, an unknown
    /// type gives ActiveNotOpen, state 1 inside the open window gives Successful, and state 3
    /// inside the reward window gives Receive. Any other state, or a window that does not contain
    /// the current time, gives ActiveNotOpen.
    /// </summary>
    public ActiveNetStatus IsActiveOpen(ActiveType types)
    {

        if (ActiveControls.m_IsActiveControl)
        {
            if (ActiveControls.Active_info_Dic.ContainsKey(types))
            {
                if (ActiveControls.Active_info_Dic[types].m_state == 1 &&
                    ActiveControls.Active_info_Dic[types].IsInOpen())
                {
                    return ActiveNetStatus.Successful;
                }
                else if (ActiveControls.Active_info_Dic[types].m_state == 3 &&
                    ActiveControls.Active_info_Dic[types].IsInReward())
                {
                    return ActiveNetStatus.Receive;
                }
                else
                {
                    return ActiveNetStatus.ActiveNotOpen;
                }
            }
            else
            {
                return ActiveNetStatus.ActiveNotOpen;
            }
        }
        else
        {
            return ActiveNetStatus.NetLinkFailure;
        }
    }
    #endregion
    #region 获取活动时间列表

    public void GetActiveControl(Callback _Callback)
    {
        // A call made while any request is busy is ignored, and its callback is never invoked.
        if (m_isGetActiveProcess == true)
        {
            return;
        }

        m_isGetActiveProcess = true;
        m_CurControlCallback = _Callback;
        UInt32 cmd = (uint)G2C_COMMAND.ACTIVE_CONTROL_SYNC;
        pvp.CSGetActiveControlReq m_getActiveControlReq = new pvp.CSGetActiveControlReq();
        HttpUtility.Instance.HttpRequest(HttpUtility.ENM_SERVER_TYPE.ENM_Single_Server, false, true, cmd, m_getActiveControlReq,
        OnGetActiveControl);
    }

    /// <summary>
    /// Marks the schedule loaded and rebuilds it only when the reply parses with status 0;
    /// otherwise the previous schedule and loaded flag are kept and the stored callback gets
    /// NetLinkFailure.
    /// </summary>
    private void OnGetActiveControl(uint _cmd, byte[] _content)
    {
        pvp.CSGetActiveControlRes CSGetActive = Network.PackCodec.Deserialize<pvp.CSGetActiveControlRes>(_content);
        if (CSGetActive != null && CSGetActive.status == 0)
        {
            ActiveControls.m_IsActiveControl = true;
            ActiveControls.initActiveInfoList(CSGetActive.active_info_list);
            // The flag is cleared before the callback, so the callback itself can start another
            // request.
            m_isGetActiveProcess = false;
            m_CurControlCallback(ActiveNetStatus.Successful);
        }
        else
        {
            m_isGetActiveProcess = false;
            m_CurControlCallback(ActiveNetStatus.NetLinkFailure);
        }

    }

    #endregion

    #region 请求对应排行榜的数据

    public void GetQueryRank(ActiveType _activeType, bool is_detail, Callback _Callback)
    {
        if (m_isGetActiveProcess == true)
        {
            return;
        }

        // An event absent from the schedule is answered at once from IsActiveOpen: NetLinkFailure
        // before the schedule loads, ActiveNotOpen after.
        if (ActiveControls.Active_info_Dic.ContainsKey(_activeType) == false)
        {
            _Callback(IsActiveOpen(_activeType));
            return;
        }

        m_isGetActiveProcess = true;
        m_CurQueryActiveType = _activeType;
        m_CurQueryCallback = _Callback;
        UInt32 cmd = (uint)G2C_COMMAND.ACTIVE_RANK_SYNC;
        pvp.CSQueryRankReq m_queryRankReq = new pvp.CSQueryRankReq();
        // Only types present in the schedule reach here; unlike uploads, the open state is not
        // checked first.
        m_queryRankReq.rank_id = ActiveControls.Active_info_Dic[_activeType].m_active_id;
        // Asks for ranks 1 through 20 of the board.
        m_queryRankReq.start = 1;
        m_queryRankReq.end = 20;
        m_queryRankReq.is_detail = is_detail;

        HttpUtility.Instance.HttpRequest(HttpUtility.ENM_SERVER_TYPE.ENM_Single_Server, false, true, cmd, m_queryRankReq,
        OnGetQueryRank);
    }

    /// <summary>
    /// On success, updates the cached entry in place or adds a new one; SetInfo keeps the previous
    /// rank list when the reply carries an empty one.
    /// </summary>
    private void OnGetQueryRank(uint _cmd, byte[] _content)
    {
        pvp.CSQueryRankRes CS_QueryRank = Network.PackCodec.Deserialize<pvp.CSQueryRankRes>(_content);
        if (CS_QueryRank != null && CS_QueryRank.status == 0)
        {

            if (ActiveQueryRanks.ContainsKey(m_CurQueryActiveType))
            {
                ActiveQueryRanks[m_CurQueryActiveType].SetInfo(CS_QueryRank, m_CurQueryActiveType);
            }
            else
            {
                ActiveQueryRank _activeInfo = new ActiveQueryRank();
                _activeInfo.SetInfo(CS_QueryRank, m_CurQueryActiveType);
                ActiveQueryRanks.Add(m_CurQueryActiveType, _activeInfo);
            }
            m_isGetActiveProcess = false;
            m_CurQueryCallback(ActiveNetStatus.Successful);
        }
        else
        {
            m_isGetActiveProcess = false;
            m_CurQueryCallback(ActiveNetStatus.NetLinkFailure);
        }
    }
    #endregion

    #region 上传活动积分

    /// <summary>
    /// Only the Successful state allows an upload; Receive (the reward window) and every other
    /// status is passed straight to the callback.
    /// </summary>
    public void UploadRankScore(ActiveType _activeType, Callback _Callback)
    {
        ActiveNetStatus status = IsActiveOpen(_activeType);
        if (status != ActiveNetStatus.Successful)
        {
            _Callback(status);
            return;
        }
        // While another request is in flight, the upload is dropped only if the saved score is
        // positive; with zero or less it proceeds, replacing the stored upload type and callback
        // and sending anyway.
        if (m_isGetActiveProcess == true && GetActiveQueryRanks(_activeType)._TotalScore > 0)
        {
            return;
        }
        m_isGetActiveProcess = true;
        m_CurUploadActiveType = _activeType;
        m_CurUploadCallback = _Callback;
        UInt32 cmd = (uint)G2C_COMMAND.ACTIVE_UPLOAD_RANK;
        pvp.CSUploadRankScoreReq m_uploadRankScoreReq = new pvp.CSUploadRankScoreReq();
        // The open check above ensures the type is in the schedule, so GetActiveInfo returns the
        // real entry rather than its -1 placeholder.
        m_uploadRankScoreReq.rank_id = ActiveControls.GetActiveInfo(_activeType).m_active_id;
        // The score is read from SaveManager through a possibly unstored entry, so it is sent even
        // when no leaderboard has been cached for the type.
        m_uploadRankScoreReq.total_score = GetActiveQueryRanks(_activeType)._TotalScore;
        // The fight count is read from SaveManager directly, not through the entry's cached
        // _TotalFightNum.
        m_uploadRankScoreReq.total_fight_num = SaveManager.Instance.LoadActiveFightNum(_activeType);

        HttpUtility.Instance.HttpRequest(HttpUtility.ENM_SERVER_TYPE.ENM_Single_Server, false, true, cmd, m_uploadRankScoreReq,
        OnUploadRankScore);

    }

    /// <summary>
    /// A parsed reply always leaves an entry for the type, and both status 0 and a non-zero status
    /// clear the saved score after the callback runs; only an unparsable reply keeps the score for
    /// the next upload.
    /// </summary>
    public void OnUploadRankScore(uint _cmd, byte[] _content)
    {
        pvp.CSUploadRankScoreRes m_uploadRankScoreRes = Network.PackCodec.Deserialize<pvp.CSUploadRankScoreRes>(_content);
        if (m_uploadRankScoreRes != null)
        {
            EnsureActiveQueryRank(m_CurUploadActiveType);
            if (m_uploadRankScoreRes.status == 0)
            {
                // A leaderboard entry for the type is created above when missing, so this indexer
                // always finds one.
                ActiveQueryRanks[m_CurUploadActiveType].My_rank.setInfo(m_uploadRankScoreRes.newest_score, m_uploadRankScoreRes.newest_rank);

                m_isGetActiveProcess = false;
                m_CurUploadCallback(ActiveNetStatus.Successful);
                // The reset follows the callback, so a callback that reads GetTotalScore still
                // sees the uploaded total. Example: 150 is sent, the callback reads 150, then the
                // saved score becomes 0 and later scores accumulate from there.
                ActiveQueryRanks[m_CurUploadActiveType]._TotalScore = 0;



            }
            else
            {
                m_isGetActiveProcess = false;
                m_CurUploadCallback(ActiveNetStatus.IntegralAnomaly);
                ActiveQueryRanks[m_CurUploadActiveType]._TotalScore = 0;
            }
        }
        else
        {
            m_isGetActiveProcess = false;
            m_CurUploadCallback(ActiveNetStatus.NetLinkFailure);
        }
    }
    #endregion

    #region 获取奖励列表

    /// <summary>
    /// Reward requests are allowed both while the event is open and during its reward window; any
    /// other status goes straight to the callback without touching the busy flag.
    /// </summary>
    public void GetRankReward(ActiveType _activeType, Callback _Callback)
    {
        ActiveNetStatus _status = IsActiveOpen(_activeType);
        switch (_status)
        {
            case ActiveNetStatus.Successful:
            case ActiveNetStatus.Receive:
                if (m_isGetActiveProcess == true)
                {
                    return;
                }

                m_isGetActiveProcess = true;
                m_CurRankRewardActiveType = _activeType;
                m_CurRankRewardCallback = _Callback;
                UInt32 cmd = (uint)G2C_COMMAND.ACTIVE_REWARD;
                pvp.CSGetRankRewardReq GetRankReward = new pvp.CSGetRankRewardReq();
                // The status check above means the type is in the schedule, so this indexer finds
                // it.
                GetRankReward.rank_id = ActiveControls.Active_info_Dic[_activeType].m_active_id;
                HttpUtility.Instance.HttpRequest(HttpUtility.ENM_SERVER_TYPE.ENM_Single_Server, false, true, cmd, GetRankReward,
                OnGetRankReward);
                break;
            default:
                _Callback(_status);
                break;
        }


    }

    /// <summary>
    /// The success branch indexes the leaderboard cache directly, so it needs an entry for the
    /// type, as created by a leaderboard reply or a parsed upload reply; the reward list then
    /// replaces the entry's previous list.
    /// </summary>
    public void OnGetRankReward(uint _cmd, byte[] _content)
    {
        pvp.CSGetRankRewardRes Reward = Network.PackCodec.Deserialize<pvp.CSGetRankRewardRes>(_content);
        if (Reward != null && Reward.status == 0)
        {
            ActiveQueryRanks[m_CurRankRewardActiveType].InItGoods_info_list(Reward.goods_info_list, m_CurRankRewardActiveType);
            m_isGetActiveProcess = false;
            m_CurRankRewardCallback(ActiveNetStatus.Successful);
        }
        else
        {
            m_isGetActiveProcess = false;
            m_CurRankRewardCallback(ActiveNetStatus.NetLinkFailure);
        }


    }

    #endregion
    #region 活动控制类
    /// <summary>
    /// Holds the event schedule keyed by type; m_IsActiveControl turns true only after a schedule
    /// reply with status 0.
    /// </summary>
    public class ActiveControl
    {
        #region 变量

        private Dictionary<ActiveType, ActiveControlInfo> m_active_info_Dic = null;
        public ObscuredBool m_IsActiveControl = false;
        #endregion
        #region 构造函数

        public ActiveControl()
        {

        }
        #endregion

        public Dictionary<ActiveType, ActiveControlInfo> Active_info_Dic
        {
            get
            {
                if (m_active_info_Dic == null)
                {
                    m_active_info_Dic = new Dictionary<ActiveType, ActiveControlInfo>();
                }
                return m_active_info_Dic;
            }
            set
            {
                m_active_info_Dic = value;
            }
        }

        /// <summary>
        /// Replaces the dictionary with a new one and fills it from the server list; a repeated
        /// active_type in the list makes Dictionary.Add throw. Each setInfo call also updates
        /// SaveManager for its type.
        /// </summary>
        public void initActiveInfoList(List<pvp.CSGetActiveControlRes.ActiveControlInfo> serverInfo)
        {
            Active_info_Dic = new Dictionary<ActiveType, ActiveControlInfo>();
            ActiveControlInfo activeControlInfo = null;
            for (int i = 0; i < serverInfo.Count; i++)
            {
                activeControlInfo = new ActiveControlInfo();
                activeControlInfo.setInfo(serverInfo[i]);
                m_active_info_Dic.Add((ActiveType)(int)activeControlInfo.m_active_type, activeControlInfo);
            }
        }


        /// <summary>
        /// A missing type yields a placeholder that is not stored (id -1, m_IsInit false), so its
        /// IsInOpen and IsInReward both return false.
        /// </summary>
        public ActiveControlInfo GetActiveInfo(ActiveType serverInfo)
        {
            if (Active_info_Dic.ContainsKey(serverInfo) == true)
            {
                return Active_info_Dic[serverInfo];
            }
            return new ActiveControlInfo();
        }

        /// <summary>
        /// 单条控制活动信息
        /// </summary>
        public class ActiveControlInfo
        {

            /// <summary>
            /// -1 marks a field not yet set from a server entry.
            /// </summary>
            public ObscuredInt m_active_type = -1;
            public ObscuredInt m_active_id = -1;
            public DateTime m_strart_time;
            public DateTime m_end_time;
            public DateTime m_reward_str_time;
            public DateTime m_reward_end_time;
            public ObscuredInt m_state = -1;
            /// <summary>
            /// Set only by setInfo; both window checks return false while it is false.
            /// </summary>
            public bool m_IsInit = false;
            /// <summary>
            /// Claim flag mirrored in SaveManager; setInfo writes only 0 or 1, and a stored 2 is
            /// kept only while the state stays 3.
            /// </summary>
            public ObscuredInt m_GetMobilephone = -1;

            public ActiveControlInfo()
            {

            }



            /// <summary>
            /// True only strictly between the reward start and end, compared with local
            /// DateTime.Now; both bounds are excluded.
            /// </summary>
            public bool IsInReward()
            {
                if (m_IsInit == true && DateTime.Compare(DateTime.Now, m_reward_str_time) > 0 &&
                 DateTime.Compare(m_reward_end_time, DateTime.Now) > 0)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Same exclusive-bound check as IsInReward, applied to the open window.
            /// </summary>
            public bool IsInOpen()
            {
                if (m_IsInit == true && DateTime.Compare(DateTime.Now, m_strart_time) > 0 &&
                DateTime.Compare(m_end_time, DateTime.Now) > 0)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Copies one server entry, converting each timestamp by passing its string form to
            /// HttpUtility.StrToDateTime.
            /// </summary>
            public void setInfo(pvp.CSGetActiveControlRes.ActiveControlInfo serverInfo)
            {
                m_IsInit = true;
                m_active_type = (int)serverInfo.active_type;
                m_active_id = (int)serverInfo.active_id;
                m_state = (int)serverInfo.state;

                m_strart_time = HttpUtility.StrToDateTime(serverInfo.start_timestamp.ToString());
                m_end_time = HttpUtility.StrToDateTime(serverInfo.end_timestamp.ToString());


                m_reward_str_time = HttpUtility.StrToDateTime(serverInfo.reward_start_timestamp.ToString());
                m_reward_end_time = HttpUtility.StrToDateTime(serverInfo.reward_end_timestamp.ToString());
                #region 活动的领取电话号码记录
                m_GetMobilephone = SaveManager.Instance.LoadActiveMobilephoneID((ActiveType)serverInfo.active_type);
                // Example: a stored 2 with state 3 stays 2; a stored 0 with state 3 becomes 1 and
                // is saved; any other state saves 0, so a later return to state 3 starts again
                // from 1.
                if (m_state == 3)
                {
                    if (m_GetMobilephone == 2)
                    {

                    }
                    else
                    {
                        m_GetMobilephone = 1;
                        SaveManager.Instance.SaveActiveMobilephoneID((ActiveType)serverInfo.active_type, 1);
                    }
                }
                else
                {
                    m_GetMobilephone = 0;
                    SaveManager.Instance.SaveActiveMobilephoneID((ActiveType)serverInfo.active_type, 0);
                }


                // A new event id for the same type clears the saved score and fight count.
                // Example: saved id 7 and server id 8 save id 8 and set both values to 0;
                // receiving 8 again leaves them alone.
                if (serverInfo.active_id != (int)SaveManager.Instance.LoadActiveID((ActiveType)serverInfo.active_type))
                {
                    SaveManager.Instance.SaveActiveID((ActiveType)serverInfo.active_type, serverInfo.active_id);
                    SaveManager.Instance.SaveActiveScore((ActiveType)serverInfo.active_type, 0);
                    SaveManager.Instance.SaveActiveFightNum((ActiveType)serverInfo.active_type, 0);
                }
                #endregion
            }
        }
    }
    #endregion
    #region 活动排行类
    /// <summary>
    /// Leaderboard and reward data for one event type; m_ActiveType chooses which SaveManager slot
    /// the score and fight count use, so it must be set before those are read.
    /// </summary>
    public class ActiveQueryRank
    {
        private List<RankInfo> m_query_rank_list = null;
        private List<ObjectInfo> m_goods_info_list = null;

        public ActiveType m_ActiveType;
        /// <summary>
        /// Only a mirror of the saved value; the _TotalScore getter reloads it on every read.
        /// </summary>
        private ObscuredInt m_TotalScore = -1;
        /// <summary>
        /// -1 means not yet loaded; _TotalFightNum loads it on first read and caches it.
        /// </summary>
        private ObscuredInt m_TotalFightNum = -1;
        private RankDetailInfo m_rankDetailInfo = null;
        private RankInfo my_rank = null;
        /// <summary>
        /// Set once a non-null leaderboard reply has been applied through SetInfo.
        /// </summary>
        public ObscuredBool m_IsInit = false;
        public ActiveQueryRank()
        {

        }

        #region 初始化请求的列表

        /// <summary>
        /// Always replaces the list; null server rows are skipped, so the list can be shorter than
        /// the reply.
        /// </summary>
        private void InItQuery_rank_list(List<pvp.RankInfo> serverInfo)
        {
            Query_rank_list = new List<RankInfo>();
            RankInfo _info = null;
            for (int i = 0; i < serverInfo.Count; i++)
            {
                _info = new RankInfo();
                if (serverInfo[i] != null)
                {
                    _info.setInfo(serverInfo[i]);
                    Query_rank_list.Add(_info);
                }
            }
        }
        #endregion

        #region 设置单条列表的信息

        /// <summary>
        /// Replaces the reward list with one built from the reply; a null list leaves it empty,
        /// null items are skipped, and each item's type is cast to EN_ObjectType through int.
        /// </summary>
        public void InItGoods_info_list(List<pvp.GoodsInfo> serverInfo, ActiveType types)
        {
            m_ActiveType = types;
            Goods_info_list = new List<ObjectInfo>();
            ObjectInfo objInfo;
            if (serverInfo != null)
            {
                for (int i = 0; i < serverInfo.Count; i++)
                {

                    if (serverInfo[i] != null)
                    {
                        objInfo = new ObjectInfo();
                        objInfo.objectId = serverInfo[i].id;
                        objInfo.objectType = (EN_ObjectType)(int)serverInfo[i].type;
                        objInfo.objectNum = serverInfo[i].num;
                        Goods_info_list.Add(objInfo);
                    } 

                }
            }
        }
        /// <summary>
        /// Updates only the parts present in the reply: the rank list is rebuilt only when the
        /// reply has at least one row, so an empty reply keeps the earlier list. rank_detail and
        /// my_rank overwrite the existing objects in place, and a null reply changes nothing except
        /// m_ActiveType.
        /// </summary>
        public void SetInfo(pvp.CSQueryRankRes serverInfo, ActiveType types)
        {
            m_ActiveType = types;
            if (serverInfo != null)
            {
                if (serverInfo.query_rank_list != null && serverInfo.query_rank_list.Count > 0)
                {
                    InItQuery_rank_list(serverInfo.query_rank_list);
                }
                if (serverInfo.rank_detail != null)
                {
                    RankDetailInfos.setInfo(serverInfo.rank_detail);
                }
                if (serverInfo.my_rank != null)
                {
                    My_rank.setInfo(serverInfo.my_rank);
                }
                m_IsInit = true;
            }
        }
        #endregion

        #region 外部访问属性
        /// <summary>
        /// 奖励的内容
        /// </summary>
        public List<ObjectInfo> Goods_info_list
        {
            get
            {
                if (m_goods_info_list == null)
                {
                    m_goods_info_list = new List<ObjectInfo>();
                }
                return m_goods_info_list;
            }
            set
            {
                m_goods_info_list = value;
            }
        }




        public List<RankInfo> Query_rank_list
        {
            get
            {
                if (m_query_rank_list == null)
                {
                    m_query_rank_list = new List<RankInfo>();
                }
                return m_query_rank_list;
            }
            set
            {
                m_query_rank_list = value;
            }
        }


        /// <summary>
        /// Reads always reload from SaveManager, so writes made elsewhere, such as the reset on a
        /// new event id, are seen at once; writes save immediately, so += on this property is a
        /// load, an add and a save.
        /// </summary>
        public ObscuredInt _TotalScore
        {
            get
            {
                m_TotalScore = SaveManager.Instance.LoadActiveScore(m_ActiveType);
                return m_TotalScore;
            }
            set
            {
                m_TotalScore = value;
                SaveManager.Instance.SaveActiveScore(m_ActiveType, m_TotalScore);
            }
        }

        /// <summary>
        /// Unlike _TotalScore, the count is loaded once and then served from memory; a saved value
        /// of -1 is reloaded on each read.
        /// </summary>
        public ObscuredInt _TotalFightNum
        {
            get
            {
                if (m_TotalFightNum == -1)
                {
                    m_TotalFightNum = SaveManager.Instance.LoadActiveFightNum(m_ActiveType);
                }
                return m_TotalFightNum;
            }
            set
            {
                m_TotalFightNum = value;
                SaveManager.Instance.SaveActiveFightNum(m_ActiveType, m_TotalFightNum);
            }
        }

        /// <summary>
        /// Created on demand, so the upload handler can fill it before any leaderboard reply has
        /// arrived.
        /// </summary>
        public RankInfo My_rank
        {
            get
            {
                if (my_rank == null)
                {
                    my_rank = new RankInfo();
                }
                return my_rank;
            }
            set
            {
                my_rank = value;
            }
        }




        public RankDetailInfo RankDetailInfos
        {
            get
            {
                if (m_rankDetailInfo == null)
                {
                    m_rankDetailInfo = new RankDetailInfo();
                }
                return m_rankDetailInfo;
            }
            set
            {
                m_rankDetailInfo = value;
            }
        }
        #endregion


        #region 排行榜对方数据

        /// <summary>
        /// Board description copied from the reply; its timestamps stay as raw integers, unlike the
        /// schedule's DateTime fields.
        /// </summary>
        public class RankDetailInfo
        {
            public ObscuredString rank_name = string.Empty;
            public ObscuredString rule = string.Empty;
            public ObscuredString reward_rule = string.Empty;
            public ObscuredInt start_timestamp = 0;
            public ObscuredInt end_timestamp = 0;
            public RankDetailInfo()
            {

            }

            /// <summary>
            /// A null argument leaves all fields unchanged.
            /// </summary>
            public void setInfo(pvp.RankDetailInfo serverInfo)
            {
                if (serverInfo != null)
                {
                    rank_name = serverInfo.rank_name;
                    rule = serverInfo.rule;
                    reward_rule = serverInfo.reward_rule;
                    start_timestamp = serverInfo.start_timestamp;
                    end_timestamp = serverInfo.end_timestamp;
                }
            }


        }


        #endregion



        #region 排行列表中的每个单体的数据内容
        /// <summary>
        /// One leaderboard row, with the rank and score held as strings.
        /// </summary>
        public class RankInfo
        {
            public ObscuredString m_ranking = string.Empty;
            public ObscuredString m_nanel = string.Empty;
            public ObscuredString m_score = string.Empty;
            public RankInfo()
            {

            }

            /// <summary>
            /// Converts the rank and score to text; a null row leaves the previous values.
            /// </summary>
            public void setInfo(pvp.RankInfo serverInfo)
            {
                if (serverInfo != null)
                {

                    m_ranking = serverInfo.rank.ToString();
                    m_nanel = serverInfo.name;
                    m_score = serverInfo.score.ToString();
                }
            }

            /// <summary>
            /// 自己的排名设置
            /// </summary>
            /// <param name="score"></param>
            /// <param name="rank"></param>
            public void setInfo(int score, int rank)
            {
                // Used for the player's own row from an upload reply; the name field is left as it
                // was.
                m_ranking = rank.ToString();
                m_score = score.ToString();
            }
        }
        #endregion
    }
    #endregion

    #region 对应的枚举

    /// <summary>
    /// 活动状态的情况
    /// </summary>
    public enum ActiveNetStatus
    {

        Successful = 1,//请求成功
        NetLinkFailure= 2,//请求失败
        ActiveNotOpen=3,//活动关闭（未开启）
        IntegralAnomaly=4,//提交活动数据积分异常
        Receive=5,//已经领取
    }

    /// <summary>
    /// Event types as cast from the server's integer active_type and used as SaveManager keys;
    /// EnmActiveTypeInit is the value ModeToAct returns for unmapped modes.
    /// </summary>
    public enum ActiveType
    {
        EnmActiveTypeInit = 0,
        EnmActiveTypeCollect = 1,
        EnmActiveTypeTurntable = 2,
        EnmActiveTypeGold = 3,
        EnmActiveTypeDiamonds = 4,
    }
    #endregion
}
