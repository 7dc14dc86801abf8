/*
 * Shows one reward row of one of three kinds. One Refresh overload fills it from a server rank
 * reply for the day or week kind; the other fills it from a PVP_points config row for the score
 * kind. Each sets which of the No, Get and Finish buttons shows and draws up to two goods.
 * Clicking Get for day or week posts an add-goods request; the reply records the claim and reloads
 * honor through GetPlayerInfo. For the score kind, the claim is recorded locally as state 2 and
 * the goods are granted at once.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
/// <summary>
/// PVP奖励列表项
/// </summary>
public class PVP_RewardItem : MonoBehaviour
{
    private Text titelText;
    private Text timeText;
    private Button getButton;
    private Button finishButton;
    private Button noButton;
    private Image good_1_icon;
    private Image good_2_icon;

    private GameObject good_1_go;
    private GameObject good_2_go;
    private Text good_1_text;
    private Text good_2_text;
    private int curType;              // 1为天，2位周，3为积分      
    private GameDefine.ObjectInfo[] curInfos;

    private ObscuredInt timestamp;

    private pvp.RankRewardRes respone;

    private ObscuredInt scoreID;
    /// <summary>
    /// Reset to -1 on every click, then set to 51, 52 or 53 for the kind being claimed.
    /// OnGetPlayerInfo reads it later.
    /// </summary>
    private int reason;
    void Awake()
    {
        titelText = transform.Find("titleText").GetComponent<Text>();
        timeText = transform.Find("timeText").GetComponent<Text>();
        noButton = transform.Find("NoButton").GetComponent<Button>();
        finishButton = transform.Find("FinishButton").GetComponent<Button>();
        getButton = transform.Find("GetButton").GetComponent<Button>();
        good_1_icon = transform.Find("GoodsItem_1/Image").GetComponent<Image>();
        good_2_icon = transform.Find("GoodsItem_2/Image").GetComponent<Image>();
        good_1_text = transform.Find("GoodsItem_1/Text").GetComponent<Text>();
        good_2_text = transform.Find("GoodsItem_2/Text").GetComponent<Text>();
        good_1_go = transform.Find("GoodsItem_1").gameObject;
        good_2_go = transform.Find("GoodsItem_2").gameObject;
        getButton.onClick.AddListener(GetReward);
    }

    /// <summary>
    /// curInfos comes from Refresh, so Refresh must run before the button is clicked.
    /// </summary>
    private void GetReward()
    {
        uint m_cmd = (uint)p3_SERVICE_CMD.P3_CMD_ADD_SERVER_GOODS;

        pvp.AddServerGoodsReq req = new pvp.AddServerGoodsReq();
        for (int i = 0; i < curInfos.Length; i++)
        {
            pvp.GoodsInfo add = new pvp.GoodsInfo();
            add.type = (int)curInfos[i].objectType;
            add.id = curInfos[i].objectId;
            add.num = curInfos[i].objectNum;
            req.add_goods_list.Add(add);
        }
        reason = -1;
        if (curType == 1)
        {
            
            HttpUtility.Instance.HttpRequest(EN_SERVER_TYPE.ST_MainSvr, false, true, m_cmd, req, OnAddServerGoods);
        }
        else if (curType == 2)
        {          
            HttpUtility.Instance.HttpRequest(EN_SERVER_TYPE.ST_MainSvr, false, true, m_cmd, req, OnAddServerGoods);
        }
        else if (curType == 3)
        {
            // The claim is saved as state 2 before the buttons are re-read, so Finish is the one
            // shown. The items are then granted with reason 53.
            PVP_Manager.Instance.GetScoreReward(scoreID);
            reason = 53;
            noButton.gameObject.SetActive(SaveManager.Instance.IsGotScoreReward(scoreID)==0);
            getButton.gameObject.SetActive(SaveManager.Instance.IsGotScoreReward(scoreID) == 1);
            finishButton.gameObject.SetActive(SaveManager.Instance.IsGotScoreReward(scoreID) == 2);
            for (int i = 0; i < curInfos.Length; i++)
            {
                AddObjectManager.Instance.AddObjectByObjectInfo(curInfos[i], reason);
            }
        }

    }

    public void Refresh(int type, pvp.RankRewardRes res)
    {
        curType = type;
        curInfos = PVP_Manager.Instance.GetReward(res.reward_list);
        // Kept as an obscured int, and later compared with the saved claim stamps.
        timestamp = (int)res.reward_timestamp;
        timeText.gameObject.SetActive(true);
        timeText.text = HttpUtility.StrToDateTime(timestamp.ToString()).ToString("yyyy/MM/dd");
        if (curType == 1)
        {
            titelText.text = "天排名:" + res.player_ranking;
            noButton.gameObject.SetActive(false);
            // Get stays visible until the saved day stamp equals this reply's stamp; Finish is its
            // inverse.
            getButton.gameObject.SetActive(!PVP_Manager.Instance.IsGetDayRankReward(timestamp));
            finishButton.gameObject.SetActive(PVP_Manager.Instance.IsGetDayRankReward(timestamp));
        }
        else if (curType == 2)
        {
            titelText.text = "周排名:" + res.player_ranking;
            noButton.gameObject.SetActive(false);
            getButton.gameObject.SetActive(!PVP_Manager.Instance.IsGetWeekRankReward(timestamp));
            finishButton.gameObject.SetActive(PVP_Manager.Instance.IsGetWeekRankReward(timestamp));
        }
        CreateGoodsItem();
    }
    /// <summary>
    /// Loads the cost ID and the title from the config row. The saved state picks the button: 0 No,
    /// 1 Get, 2 Finish.
    /// </summary>
    public void Refresh(int type, int configID)
    {
        scoreID = configID;
        curType = type;
        string cost = PVP_points.Instance().getById(scoreID.ToString(), "Division_reward");
        curInfos = PVP_Manager.Instance.GetReward(cost);
        titelText.text = PVP_points.Instance().getById(scoreID.ToString(),"Division");
        noButton.gameObject.SetActive(SaveManager.Instance.IsGotScoreReward(scoreID) == 0);
        getButton.gameObject.SetActive(SaveManager.Instance.IsGotScoreReward(scoreID) == 1);
        finishButton.gameObject.SetActive(SaveManager.Instance.IsGotScoreReward(scoreID) == 2);
        timeText.gameObject.SetActive(false);
        CreateGoodsItem();
    }

    /// <summary>
    /// There are only two slots. Every info after the first writes into slot 2, so with three infos
    /// slot 2 shows the third.
    /// </summary>
    private void CreateGoodsItem()
    {
        good_1_go.SetActive(curInfos.Length >= 1);
        good_2_go.SetActive(curInfos.Length >= 2);

        for (int i = 0; i < curInfos.Length; i++)
        {
            if (i == 0)
            {
                good_1_icon.sprite = IconManager.Instance.GetSpriteOfItemByItemId(curInfos[i].objectId);
                good_1_icon.SetNativeSize();
                good_1_text.text = curInfos[i].objectNum.ToString();
            }
            else
            {
                good_2_icon.sprite = IconManager.Instance.GetSpriteOfItemByItemId(curInfos[i].objectId);
                good_2_icon.SetNativeSize();
                good_2_text.text = curInfos[i].objectNum.ToString();
            }
        }
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    private void OnAddServerGoods(uint cmd, byte[] content)
    {
        pvp.AddServerGoodsRes res = Network.PackCodec.Deserialize<pvp.AddServerGoodsRes>(content);
        if (res != null)
        {
            // Status 1 grants the items locally with reason still -1, since only the status 0
            // branch sets 51 or 52.
            if (res.status == 1)
            {
                for (int i = 0; i < curInfos.Length; i++)
                {
                    AddObjectManager.Instance.AddObjectByObjectInfo(curInfos[i], reason);
                }
            }
            else if (res.status == 0)
            {
                // Status 0 records the claim and swaps Get for Finish without granting items here;
                // honor is then reloaded from the server.
                if (curType == 1)
                {
                    PVP_Manager.Instance.GetDayRankReward(timestamp);
                    reason = 51;
                    getButton.gameObject.SetActive(!PVP_Manager.Instance.IsGetDayRankReward(timestamp));
                    finishButton.gameObject.SetActive(PVP_Manager.Instance.IsGetDayRankReward(timestamp));
                }
                else if (curType == 2)
                {
                    PVP_Manager.Instance.GetWeekRankReward(timestamp);
                    reason = 52;
                    getButton.gameObject.SetActive(!PVP_Manager.Instance.IsGetWeekRankReward(timestamp));
                    finishButton.gameObject.SetActive(PVP_Manager.Instance.IsGetWeekRankReward(timestamp));
                }
                GetPlayerInfo();
            }
        }
        else
        {
            // A reply that fails to deserialize leaves the claim unrecorded and asks the player to
            // claim again online.
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "领取失败\n\n请联网重新领取");
        }
    }

    private void GetPlayerInfo()
    {
        NetUtil.Instance.GetPlayerState(OnGetPlayerInfo);
    }

    private void OnGetPlayerInfo(uint cmd, byte[] content)
    {
        pvp.GetPlayerStateRes res = Network.PackCodec.Deserialize<pvp.GetPlayerStateRes>(content);
        if (res != null)
        {
            if (res.status == 0)
            {
                // Uses the reason set during the claim, so honor is tagged 51 for day rewards or
                // 52 for week rewards.
                CurrencyManager.Instance.SetHonor(res.player.honor, reason);
            }
        }
    }

}
