/*
 * Drives a turntable lottery screen. It looks up its child widgets once, then listens for refresh,
 * payment and back-navigation events while enabled. Refresh data fills a count label, the rule
 * text and a grid of award slots, and shows one of two draw buttons depending on the count of item
 * 7002. A draw click either opens a purchase prompt or sends a draw request. The reply chooses the
 * award or its repeat substitute, shows it, lowers the local count, then asks for fresh activity
 * data whose reply refreshes the screen again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using pvp;
using Network;

public class TurnActUI : MonoBehaviour
{
    private Text m_numText;
    private Text m_ruleText;
    /// <summary>
    /// Only one of these two buttons is visible at a time, chosen in RefreshButtonStatus, and both
    /// call GetAward.
    /// </summary>
    Button m_awardButtonHave;
    Button m_awardButtonNone;

    SnakeGrid m_awardGrid;
    GameObject m_awardItem;
    /// <summary>
    /// Entry i displays jackpot i of the latest data; new entries are cloned from m_awardItem.
    /// </summary>
    List<TurnActItem> m_awardList;

    void Awake()
    {
        // Paths follow the prefab hierarchy; if a child is missing, Find returns null and
        // GetComponent throws here.
        m_numText = transform.Find("Root/NumText").GetComponent<Text>();
        m_ruleText = transform.Find("Root/Rule/scrollrect/RuleText").GetComponent<Text>();
        m_awardButtonHave = transform.Find("Root/TurnTable/AwardButtonHave").GetComponent<Button>();
        m_awardButtonNone = transform.Find("Root/TurnTable/AwardButtonNone").GetComponent<Button>();
        m_awardGrid = transform.Find("Root/TurnTable/AwardGrid").GetComponent<SnakeGrid>();
        // The template item under the grid is the source for every cloned award slot.
        m_awardItem = transform.Find("Root/TurnTable/AwardGrid/TurnActItem").gameObject;
        m_awardList = new List<TurnActItem>();
    }

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so repeated enable cycles do not stack
    /// duplicate listeners.
    /// </summary>
    void OnEnable()
    {
        m_awardButtonHave.onClick.AddListener(GetAward);
        m_awardButtonNone.onClick.AddListener(GetAward);
        vp_TargetEvent<TurntableActiveInfo>.Register(transform, EventName.REFRESH_TURN_ACT, RefreshData);
        vp_GlobalEvent<BuyManager.EN_KindType,EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE,OnSdkCallBack);
        vp_TargetEvent.Register(transform,EventName.MAINMENUBACK,OnBackMain);
    }

    void OnDisable()
    {
        m_awardButtonHave.onClick.RemoveAllListeners();
        m_awardButtonNone.onClick.RemoveAllListeners();
        vp_TargetEvent<TurntableActiveInfo>.Unregister(transform, EventName.REFRESH_TURN_ACT, RefreshData);
        vp_GlobalEvent<BuyManager.EN_KindType,EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnSdkCallBack);
        vp_TargetEvent.Unregister (transform,EventName.MAINMENUBACK,OnBackMain);
    }

    void OnBackMain()
    {
        MainFunc.back ();
    }

    private void RefreshData(TurntableActiveInfo _data)
    {
        m_numText.text = ItemManager.instance.getItemNumById(7002).ToString();
        m_ruleText.text = _data.rule;
        RefreshButtonStatus();
        // On the first refresh with 8 jackpots the list starts empty, so each pass adds one slot
        // (counts 1 to 8) before indexing it; a later refresh with the same 8 creates none.
        for (int i = 0; i < _data.jockpots.Count; ++i)
        {
            if (m_awardList.Count != _data.jockpots.Count)
            {
                CreateAwardItem();
            }

            UpdateAward(m_awardList[i], _data.jockpots[i]);
        }
    }

    private void CreateAwardItem()
    {
        GameObject go = Instantiate(m_awardItem) as GameObject;
        m_awardGrid.AddItem(go.transform);
        m_awardList.Add(go.transform.GetComponent<TurnActItem>());
    }

    private void UpdateAward(TurnActItem _item, JackpotGoodsInfo _data)
    {
        _item.UpdateItem(_data);
    }

    private void DestroyAwardItem()
    {
        m_awardList.Clear();
        m_awardGrid.ClearAll();
    }

    private void GetAward()
    {
        // With fewer than one of item 7002 the draw is not sent and the e_DiamondEnergy purchase
        // prompt is shown instead.
        if(ItemManager.instance.getItemNumById(7002)<1)
        {
            TurnActManager.Instance.ShowPoint(BuyManager.EN_KindType.e_DiamondEnergy, true);
        }
        else
        {
            DataReportManager.instance.RecordButton("转盘活动界面抽奖按钮点击兑换");

            uint cmd = 100068u;
            // The request carries the device UID and the stored activity id; OnGetAward handles
            // the reply.
            CSLuckDrawReq req = new CSLuckDrawReq();
            req.machine_code = FunctionSwitch.UID;
            req.active_id = SaveManager.Instance.GetTurnActID();
            HttpUtility.Instance.HttpRequest(REQUESTTYPE.NEWNORMAL, false, true, cmd, req, OnGetAward);
        }
    }

    private void OnGetAward(uint _cmd, byte[] _content)
    {
        CSLuckRrawRes response = PackCodec.Deserialize<CSLuckRrawRes>(_content);
        if (response != null && response.status == 0)
        {
            TurnActManager.Instance.AwardInfo = response.jockpot;
            GameDefine.ObjectInfo[] objInfo = new GameDefine.ObjectInfo[1];

            string awardName = response.jockpot.goods_name;
            string awardPicID = response.jockpot.pic_id;

            // A repeatable prize the player already owns is replaced by its repeated_* fields,
            // including the display name and picture.
            if (response.jockpot.is_repeated&&TurnActManager.Instance.HaveSpecialItem((GameDefine.EN_ObjectType)response.jockpot.goods_type,response.jockpot.goods_id))
            {
                objInfo[0].objectId = response.jockpot.repeated_id;
                objInfo[0].objectType = (GameDefine.EN_ObjectType)response.jockpot.repeated_type;
                objInfo[0].objectNum = response.jockpot.repeated_num;
                awardName = response.jockpot.repeated_name;
                awardPicID = response.jockpot.repeated_pic_id;
            }
            else
            {
                objInfo[0].objectId = response.jockpot.goods_id;
                objInfo[0].objectType = (GameDefine.EN_ObjectType)response.jockpot.goods_type;
                objInfo[0].objectNum = response.jockpot.goods_num;
            }
            // Type 9 prizes are also reported through LotteryGet and use the e_ShowPhone display
            // mode; other types use e_ShowAndGet.
            if (response.jockpot.goods_type == 9)
            {
                DataReportManager.instance.LotteryGet(response.jockpot.goods_name, response.jockpot.goods_num, 67);
                RewardManager.ShowReward(objInfo, awardName, EN_REWARDSHOW.e_ShowPhone, awardPicID,67,MainFunc.m_turnActCanvas.GetComponentInChildren<Canvas>().transform);
            }
            else
            {
                RewardManager.ShowReward(objInfo, awardName, EN_REWARDSHOW.e_ShowAndGet, awardPicID, 67, MainFunc.m_turnActCanvas.GetComponentInChildren<Canvas>().transform);
            }
            // The local count is lowered right away, so with 3 it becomes 2 before the server data
            // arrives.
            ItemManager.instance.SetItemNum(7002, ItemManager.instance.getItemNumById(7002)-1);
            // The reply is handled by OnGetTurnActConfig, which stores the new activity info and
            // redraws the screen.
            NetUtil.Instance.GetActivityState(OnGetTurnActConfig, 2, 2, false);
        }
        else
        {
            // A null reply or any nonzero status ends in the same generic dialog, and the count is
            // left unchanged.
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "网络异常", false, 0);
        }
    }

    private void OnGetTurnActConfig(uint _cmd, byte[] _content)
    {
        GetActiveInfoRes rsp = PackCodec.Deserialize<GetActiveInfoRes>(_content);
        if (rsp != null && rsp.status == 0)
        {
			TurnActManager.Instance.TurnActivityInfo = rsp.turntable_info;
			RefreshData (TurnActManager.Instance.TurnActivityInfo);
		}
    }

    /// <summary>
    /// Only a successful e_DiamondEnergy purchase refreshes the screen, so the count label and
    /// buttons pick up the new item total.
    /// </summary>
    void OnSdkCallBack(BuyManager.EN_KindType arg1, EN_PAYSTATE arg2)
    {
        if (arg2 == EN_PAYSTATE.PAY_SUCCESS)
        {
            if (arg1 == BuyManager.EN_KindType.e_DiamondEnergy)
            {
                RefreshData(TurnActManager.Instance.TurnActivityInfo);
            }
        }
    }

    void RefreshButtonStatus()
    {
        // With a count of 0 only the None button shows; with 1 or more only the Have button shows.
        m_awardButtonNone.gameObject.SetActive(ItemManager.instance.getItemNumById(7002) < 1);
        m_awardButtonHave.gameObject.SetActive(ItemManager.instance.getItemNumById(7002) >= 1);
    }
}
