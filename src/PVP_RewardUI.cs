/*
 * Shows the PVP reward list in a panel with two tabs: a daily-rank tab filled from an HTTP
 * request, and a score tab built locally from the player's current score. Awake looks up the child
 * widgets by path, OnEnable opens the daily tab and wires the buttons, and OnDisable removes those
 * listeners again. curType records which reward type is shown, so a daily reply that arrives after
 * the player switched tabs can be dropped. RefrshItem pools the row objects: it grows the pool by
 * cloning a template row and otherwise hides the surplus rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using pvp;
using Network;

public class PVP_RewardUI : MonoBehaviour
{
    Button rankBtn;
    Image rankSelectImg;
    Button scoreBtn;
    Image scoreslectImg;

    Button closeBtn;

    GridLayoutGroup grid;
    PVP_RewardItem itemPrefab;
    List<PVP_RewardItem> itemList = new List<PVP_RewardItem>();

    int curType;

    void Awake()
    {
        rankBtn = transform.Find("RankButton").GetComponent<Button>();
        rankSelectImg = transform.Find("RankButton/Image").GetComponent<Image>();
        scoreBtn = transform.Find("ScoreButton").GetComponent<Button>();
        scoreslectImg = transform.Find("ScoreButton/Image").GetComponent<Image>();

        closeBtn = transform.Find("CloseButton").GetComponent<Button>();
        grid = transform.Find("ScrollRect/Grid").GetComponent<GridLayoutGroup>();
        // The template row sits inside the grid and is the source for every clone, but it is never
        // added to itemList, so RefrshItem never shows or hides it.
        itemPrefab = transform.Find("ScrollRect/Grid/RewardItem").GetComponent<PVP_RewardItem>();
    }

    void OnEnable()
    {
        // Each enable opens on the daily tab, which also starts a fresh request, before the
        // listeners are added.
        GetDayRankReward();
        rankBtn.onClick.AddListener(GetDayRankReward);
        scoreBtn.onClick.AddListener(GetScoreRankReward);
        closeBtn.onClick.AddListener(delegate { this.gameObject.SetActive(false); });
    }

    void OnDisable()
    {
        // Pairs with the AddListener calls in OnEnable; without this, every re-enable would add
        // another copy and one click would send several requests.
        rankBtn.onClick.RemoveAllListeners();
        scoreBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.RemoveAllListeners();
    }

    public void GetScoreRankReward()
    {

        rankSelectImg.gameObject.SetActive(false);
        scoreslectImg.gameObject.SetActive(true);
        curType = 3;

        // One row per returned reward id; for example, a list of three ids shows three rows, each
        // refreshed with type 3 and its own id.
        List<int> scoreRewardList = PVP_Manager.Instance.IsHaveScoreReward(PVPData.Instance.NetPlayerUserInfo.score);
        int count = scoreRewardList.Count;
        RefrshItem(count);

        for (int i = 0; i < count; i++)
        {
            itemList[i].Refresh(curType, scoreRewardList[i]);
        }
    }

    public void GetDayRankReward()
    {
        rankSelectImg.gameObject.SetActive(true);
        scoreslectImg.gameObject.SetActive(false);

        // Hides every row while the request is pending so rows left from the score tab are not
        // shown; row 0 comes back only on a successful reply.
        RefrshItem(0);
        curType = 1;
        uint _cmd = 100030u;
        RankRewardReq request = new RankRewardReq();
        request.rank_type = curType;
        HttpUtility.Instance.HttpRequest(3, false, false, _cmd, request, OnGetDayRankReward);
    }

    public void GetWeekRankReward()
    {
        curType = 2;
        uint _cmd = 100030u;
        RankRewardReq request = new RankRewardReq();
        request.rank_type = curType;
        HttpUtility.Instance.HttpRequest(3, false, false, _cmd, request, OnGetWeekRankReward);
    }

    private void OnGetDayRankReward(uint cmd, byte[] content)
    {
        RankRewardRes response = PackCodec.Deserialize<RankRewardRes>(content);
        // If the player switched to the score tab (curType 3) before this reply arrived, the reply
        // is ignored so it cannot overwrite the score rows.
        if (response != null && response.status == 0 && curType == 1)
        {
            RefrshItem(1);
            itemList[0].Refresh(curType, response);
        }
    }

    private void OnGetWeekRankReward(uint cmd, byte[] content)
    {
        RankRewardRes response = PackCodec.Deserialize<RankRewardRes>(content);
        if (response != null)
        {
            if (response.status == 0)
            {
                RefrshItem(2);
                itemList[0].Refresh(curType, response);
            }
        }
        else
        {
            gameObject.SetActive(false);
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "联网失败\n\n请联网进入荣誉奖励", false, 0);
        }
    }

    /// <summary>
    /// Rows are reused and never destroyed. Example: with 2 pooled rows and needCount 4, both are
    /// shown and two clones are added; with 4 pooled and needCount 1, rows 1 to 3 are hidden and
    /// row 0 is shown.
    /// </summary>
    void RefrshItem(int needCount)
    {
        int count = itemList.Count;
        if (needCount > count)
        {
            for (int i = 0; i < count; i++)
            {
                itemList[i].gameObject.SetActive(true);
            }

            for (int i = count; i < needCount; ++i)
            {
                GameObject item = Instantiate<GameObject>(itemPrefab.gameObject) as GameObject;
                item.transform.SetParent(grid.transform);
                // SetParent keeps the world transform by default, so the local position and scale
                // are reset to fit the grid.
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                PVP_RewardItem perItem = item.GetComponent<PVP_RewardItem>();
                itemList.Add(perItem);
            }
        }
        else
        {
            for (int i = needCount; i < count; i++)
            {
                itemList[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < needCount; i++)
            {
                itemList[i].gameObject.SetActive(true);
            }
        }
    }
}
