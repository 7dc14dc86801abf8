/*
 * Decides whether to pop up a purchase offer at a trigger point, and which one. PushPoint loads
 * the push table once into modes keyed by position name, each holding rows keyed by mission ID. It
 * picks the row for the level, falling back to mission "0", and rolls against the row's rate. It
 * then shows the first listed pay point that is neither hidden by the channel list nor already
 * owned. ShowPoint stores that offer in curPayInfo and CurInfoBuyNum for the later payment
 * confirmation. GetClosePointConfig must run before pushing for hidden points to be honoured,
 * because the list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计费点推送：在结算、失败、进商店、回主界面等位置按推送表（Resources/push.csv：位置 mode、关卡 mission（0 为任意关卡）、
/// 概率 rate、计费点 pay "id|id"）弹出第一个未拥有、渠道未隐藏的计费点；渠道隐藏的计费点和弹框样式来自 SdkManager。
/// </summary>
public class PushManager
{
    private static PushManager m_instance;
    /// <summary>
    /// Created on first access and reused afterwards; creation takes no lock.
    /// </summary>
    public static PushManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PushManager();
            }
            return m_instance;
        }
    }

    /// <summary>弹框样式：&lt;=0 单图，否则短信/支付宝/微信三选一</summary>
    public int ShowType;
    /// <summary>最近一次推送的计费点（PVP 结算的支付确认用）</summary>
    public BuyManager.KindsInfo curPayInfo = new BuyManager.KindsInfo();
    /// <summary>curPayInfo 已买次数（服务器确认后更新）</summary>
    public uint CurInfoBuyNum;

    /// <summary>
    /// Channel-hidden pay point IDs; each GetClosePointConfig call replaces the whole list.
    /// </summary>
    List<int> m_closePoints = new List<int>();
    /// <summary>
    /// Push table grouped by position name, then by mission ID; it stays null until the first
    /// PushPoint loads it.
    /// </summary>
    Dictionary<string, PushMode> m_modes;

    private PushManager()
    {
    }

    /// <summary>渠道隐藏的计费点 "id|id"</summary>
    public void GetClosePointConfig(string hidePoint)
    {
        // Clearing first means a null or empty config unhides every point hidden by an earlier
        // call.
        m_closePoints.Clear();
        if (string.IsNullOrEmpty(hidePoint))
        {
            return;
        }
        foreach (string one in hidePoint.Split('|'))
        {
            int id;
            // Non-numeric pieces are skipped, so "3|x|5" hides 3 and 5.
            if (int.TryParse(one, out id))
            {
                m_closePoints.Add(id);
            }
        }
    }

    public void GetShowType(int showType)
    {
        ShowType = showType;
    }

    public bool IsNeedClose(int kindId)
    {
        return m_closePoints.Contains(kindId);
    }

    void LoadModes()
    {
        // The table is read only once; every later call reuses this dictionary.
        if (m_modes != null)
        {
            return;
        }
        m_modes = new Dictionary<string, PushMode>();
        CSVReader table = ConfigManager.GetCsvData("push");
        for (int i = 0; i < table.num(); i++)
        {
            string modeId = table.get(i, "mode");
            PushMode mode;
            if (!m_modes.TryGetValue(modeId, out mode))
            {
                mode = new PushMode();
                mode.ModeID = modeId;
                m_modes.Add(modeId, mode);
            }
            PushData data = new PushData();
            data.missionID = table.get(i, "mission");
            data.Rate = table.getFloat(i, "rate");
            foreach (string pay in table.get(i, "pay").Split('|'))
            {
                // int.Parse throws on a non-numeric entry; m_modes is already assigned by then, so
                // the rows read before it remain and later calls do not reload.
                data.PayPoint.Add(int.Parse(pay));
            }
            // A repeated mission ID under the same mode overwrites the earlier row, so the last
            // one in the table wins.
            mode.DataDict[data.missionID] = data;
        }
    }

    /// <summary>推送位置对应的打点来源</summary>
    static DataReportManager.EN_ITEMSOURCE GetSource(string pushName)
    {
        // Unknown position names report ITEM_WHERE, so reporting always gets some source.
        switch (pushName)
        {
            case "successPush": return DataReportManager.EN_ITEMSOURCE.ITEM_successPush;
            case "failPush": return DataReportManager.EN_ITEMSOURCE.ITEM_failPush;
            case "shopPush": return DataReportManager.EN_ITEMSOURCE.ITEM_shopPush;
            case "returnPush": return DataReportManager.EN_ITEMSOURCE.ITEM_returnPush;
            case "enterPush": return DataReportManager.EN_ITEMSOURCE.ITEM_enterPush;
            case "endnessPush": return DataReportManager.EN_ITEMSOURCE.ITEM_endnessPush;
            case "bounty1Push": return DataReportManager.EN_ITEMSOURCE.ITEM_golden_1Push;
            case "bounty2Push": return DataReportManager.EN_ITEMSOURCE.ITEM_golden_2Push;
            case "bounty3Push": return DataReportManager.EN_ITEMSOURCE.ITEM_golden_3Push;
            case "pvpagainst_successPush": return DataReportManager.EN_ITEMSOURCE.ITEM_PVPAYSN_SUCCESS_PUSH;
            case "pvpagainst_failPush": return DataReportManager.EN_ITEMSOURCE.ITEM_PVPAYSN_FAILE_PUSH;
            default: return DataReportManager.EN_ITEMSOURCE.ITEM_WHERE;
        }
    }

    public void PushPoint(string pushName, string level)
    {
        PushPoint(pushName, level, false);
    }

    /// <summary>按推送表在 pushName 位置、level 关卡弹计费点（按概率）；isPause 时弹出后暂停游戏</summary>
    public void PushPoint(string pushName, string level, bool isPause)
    {
        LoadModes();
        PushMode mode;
        PushData data;
        // A position with no rows in the table pushes nothing.
        if (!m_modes.TryGetValue(pushName, out mode))
        {
            return;
        }
        // The exact level row is tried first; mission "0" is the catch-all for any level.
        if (!mode.DataDict.TryGetValue(level, out data) && !mode.DataDict.TryGetValue("0", out data))
        {
            return;
        }
        // Random.value lies in 0..1, so a rate of 0.3 shows about 30% of the time, a rate of 0
        // never shows and a rate above 1 always shows.
        if (Random.value >= data.Rate)
        {
            return;
        }
        // Pay points are tried in table order; for "5|7" with 5 owned, 7 is shown, and if both are
        // skipped nothing shows.
        for (int i = 0; i < data.PayPoint.Count; i++)
        {
            BuyManager.EN_KindType kind = (BuyManager.EN_KindType)data.PayPoint[i];
            if (IsNeedClose(data.PayPoint[i]) || BuyManager.GetInstance().IsHavedByKindId(kind))
            {
                continue;
            }
            // At most one offer is shown per call.
            ShowPoint(kind, GetSource(pushName), isPause);
            return;
        }
    }

    /// <summary>弹出计费点 kind（来源 source 用于打点），记为当前推送的计费点</summary>
    public void ShowPoint(BuyManager.EN_KindType kind, DataReportManager.EN_ITEMSOURCE source, bool isPause)
    {
        // Set before the board opens so the payment confirmation works on this offer.
        curPayInfo = BuyManager.GetInstance().GetKindsById(kind);
        CurInfoBuyNum = (uint)SaveManager.Instance.LoadSGoodById((int)kind).m_count;
        DataReportManager.instance.POP_PLACE = source;
        DataReportManager.instance.DataEyeForView(kind, -1);
        GameObject board = PresentModel.ShowAndCreate(kind);
        // The game pauses only when a board was actually created, so a failed show does not leave
        // it paused.
        if (isPause && board != null)
        {
            PauseGameManager.Instance().PauseGame();
        }
    }

    /// <summary>单图样式由 SDK 自己展示计费点：上报展示并向 SDK 下单</summary>
    public void PushSDKPoint(string buyId, string posId, string level, int sdkName)
    {
        // The order is placed for BuyManager's current buy kind, with sdkName cast to the payment
        // channel enum; level only goes into the view report.
        BuyManager.EN_KindType kind = BuyManager.GetInstance().CurBuyKindType;
        DataReportManager.instance.PushView(kind, -1, level);
        BuyManager.GetInstance().ShopBuy(kind, posId, (EN_PAYMENT)sdkName);
    }

    /// <summary>获得武器提示：每把武器弹一个提示框，显示武器说明</summary>
    public static void PushWeaponTip(int[] weaponIds, EN_WEAPONTIPTYPE type)
    {
        // One popup per weapon ID; when the board or its descriptor is missing, that entry is left
        // unfilled and the loop continues.
        for (int i = 0; i < weaponIds.Length; i++)
        {
            GameObject board = PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NewWeaponTip, null);
            UIWeaponDesBoard des = board == null ? null : board.GetComponentInChildren<UIWeaponDesBoard>();
            if (des != null)
            {
                des.Refresh(weaponIds[i].ToString());
            }
        }
    }
}
