/// <summary>
/// 计费弹框位置编号（随支付上报给 SDK）。数字位置 0-11 由调用方直接写（PresentModel.GetPosID、商店 "11"、礼包 "9"），其余在这里。
/// </summary>
public static class SdkDataManager
{
    /// <summary>
    /// These are mutable static fields, not constants, so GetLevel compares against whatever values
    /// they hold at the time.
    /// </summary>
    public static string pos_shanJin3Tui = "12";    //僵尸(赏金3)结算推送
    public static string pos_wuQi = "13";           //武器界面
    public static string pos_buZu = "14";           //钻石/金币不足
    public static string pos_zhanDou = "15";        //战斗中（复活、道具）
    public static string pos_pvpSuccess = "16";     //PVP 胜利推送
    public static string pos_pvpFailure = "17";     //PVP 失败推送
    public static string pos_pvpLack = "18";        //PVP/基地荣誉不足
    public static string pos_pvpShop = "19";        //荣誉商店

    /// <summary>上报的关卡：关卡内的位置（战斗、不足、胜利 "1"、失败 "2"）报当前关卡，其余报已开到的最高关卡</summary>
    public static string GetLevel(string posId)
    {
        // The comparison is by string value: "15", "14", "1" and "2" report the current level,
        // while, for example, "19" reports the highest saved level.
        if (posId == pos_zhanDou || posId == pos_buZu || posId == "1" || posId == "2")
        {
            return GlobalLevelData.Instance.levelNum.ToString();
        }
        return SaveManager.Instance.GetMaxLevel().ToString();
    }
}
