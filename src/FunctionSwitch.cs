/// <summary>
/// 版本与渠道开关。设备上 GlobalData 用安卓桥取到的 UID/渠道/版本覆盖这里的默认值。
/// </summary>
public static class FunctionSwitch
{
    /// <summary>
    /// These are static fields rather than constants so they can be overwritten at run time.
    /// Readers see whatever value was assigned last.
    /// </summary>
    public static string VERSION = "1.1.0";          //游戏版本
    public static string UID = "0";                   //设备 UID（机器码）
    public static string CHANNEL = "1";               //渠道号（按整数上报）
    public static string CHANNEL_NAME = "official";   //渠道名
    public static string PLATFORM = "android";        //上报的系统
    public static string MAC_ADDRESS = string.Empty;
    public static string BUGLYID = string.Empty;
    public static string DATAEYEID = string.Empty;
    public static string TALKINGGAMEID = string.Empty;

    /// <summary>
    /// Code that looks this object up by name has to use exactly the same string.
    /// </summary>
    public static string AUDIOMGR = "AudioMgr";       //常驻音效对象名

    public static int SDK = 1;                        //1：走支付 SDK；0：不走
    public static bool m_isDebug = false;             //调试面板、调试输出
    public static bool m_isGuide = true;              //新手引导开关
    public static bool DATAREPORTCLOSE = false;       //关闭数据打点
}
