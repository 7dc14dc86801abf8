/// <summary>
/// 战斗模式. 金币关(黄金模式)的值就是 golden_mode 表的 no(101~105).
/// </summary>
public enum EN_MODETYPE
{
    NULL = 0,
    E_Adventure = 1,   //冒险(主线)关
    E_Infinite = 2,    //无尽模式
    E_PvpAsyn = 3,     //异步PVP(掠夺)
    E_Pve = 4,         //PVE副本(带两个机器人队友)
    E_Golden1 = 101,   //金狗关
    E_Golden2 = 102,
    E_Golden3 = 103,
    E_Golden4 = 104,
    E_Golden5 = 105,   //猫狗关
}
