/*
 * Turns a reward row of the reward table into item descriptors, then either grants those items and
 * shows a congratulation popup, or, for a physical prize, opens the phone registration board
 * instead. GetReward builds the array that ShowReward consumes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 奖励配置的读取和展示。奖励ID对应 reward 表的一行，列的写法同 sign_in_total：items_nub 为奖励个数，
/// 第 n 个奖励是 items_typen（GameDefine.EN_ObjectType）、items_IDn、items_nubn。
/// </summary>
public static class RewardManager
{
    public static GameDefine.ObjectInfo[] GetReward(string rewardID)
    {
        CSVReader table = ConfigManager.GetCsvData("reward");
        int count = table.getIntById(rewardID, "items_nub");
        List<GameDefine.ObjectInfo> infos = new List<GameDefine.ObjectInfo>();
        // Column suffixes start at 1, so an items_nub of 2 reads items_type1, items_ID1 and
        // items_nub1, then items_type2 and so on; a count of zero or less yields an empty array.
        for (int n = 1; n <= count; n++)
        {
            GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
            info.objectType = (GameDefine.EN_ObjectType)table.getIntById(rewardID, "items_type" + n);
            info.objectId = table.getIntById(rewardID, "items_ID" + n);
            info.objectNum = table.getIntById(rewardID, "items_nub" + n);
            infos.Add(info);
        }
        return infos.ToArray();
    }

    /// <summary>
    /// 展示一次获奖。e_ShowAndGet 把奖励发进存档后弹出获奖提示；e_ShowPhone 是实物奖励，
    /// 不发放，弹出手机号登记界面。reason 为来源编号；parent 是提示挂靠的画布（可为 null）。
    /// </summary>
    public static void ShowReward(GameDefine.ObjectInfo[] infos, string awardName, EN_REWARDSHOW show, string picId, int reason, Transform parent)
    {
        if (show == EN_REWARDSHOW.e_ShowPhone)
        {
            // Returns before the loop, so nothing in infos is granted and infos may even be null
            // on this path.
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PhoneBoard, true);
            return;
        }
        for (int i = 0; i < infos.Length; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(infos[i], reason);
        }
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "恭喜获得" + awardName);
    }
}
