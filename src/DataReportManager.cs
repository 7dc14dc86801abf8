/*
 * Sends gameplay and purchase telemetry through a single shared instance. Each public method
 * handles one reportable action. It turns enum or int codes into Chinese labels by indexing
 * parallel string arrays, fills the shared m_dic with data1 to data3 values and passes it to
 * DREvent.onEvent under a fixed event name. Some actions also call DRCoin, DRItem, DCItem,
 * TDGAMission, TDGAItem or TDGAVirtualCurrency. For RMB goods, a view report builds orderId and
 * sends a charge request, and a later buy report sends charge success with that same orderId.
 * POP_PLACE carries the popup source from the view report until a close or buy report resets it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Every report method clears and refills the same m_dic with no locking, so reports must not run
/// at the same time. A report must also not start another report between filling the dictionary and
/// sending it.
/// </summary>
public class DataReportManager
{
    public enum EN_DOTPOINT
    {
        LevelSelect = 1,
        EnterBattle,
        BattleSuccess,
        ExitBattle,
        BattleSelect
    }

    /// <summary>
    /// Each value is also an index into m_itemBuy, so the label order there must follow this enum.
    /// GetIdType returns ITEM_UNKNOW (149) for any BuyManager kind it has no case for.
    /// </summary>
    public enum EN_ITEMBUY
    {
        ITEM_WEAPONGOLDAK = 1,
        ITEM_WEAPONFRF2 = 2,
        ITEM_WEAPONGOLDM82A1 = 3,
        ITEM_WEAPONAWP = 4,
        ITEM_WEAPONMG3 = 5,
        ITEM_WEAPONXingHong = 6,
        ITEM_BUFF = 7,
        ITEM_GRENADEX5 = 8,
        ITEM_HEALTHBAGX5 = 9,
        ITEM_RPGX5 = 10,
        ITEM_FINALGUN = 11,
        ITEM_ITEMBAG = 12,
        ITEM_JUJIGUN = 13,
        ITEM_TUJIGUN = 14,
        ITEM_GRENADEBUJI = 15,
        ITEM_RPGBUJI = 16,
        ITEM_GRENADEPROFESSER = 17,
        ITEM_RPGPROFESSER = 18,
        ITEM_NEWBIRDBAG = 19,
        ITEM_REVIVE = 20,
        ITEM_VIP = 21,
        ITEM_SMALLGOLD = 22,
        ITEM_BIGGOLD = 23,
        ITEM_BIGBigGOLD = 24,
        ITEM_VERYBIGGOLD = 25,
        ITEM_SMALLDIAMOND = 26,
        ITEM_BIGDIAMOND = 27,
        ITEM_BIGBigDIAMOND = 28,
        ITEM_VERYBIGDIAMOND = 29,
        ITEM_GRENADE = 30,
        ITEM_HEALTH = 31,
        ITEM_RPG = 32,
        ITEM_DIAMOND = 33,
        ITEM_GOLD = 34,
        ITEM_PAGM4A1 = 35,
        ITEM_PAGMG4 = 36,
        ITEM_SPECIALBULLET = 37,
        ITEM_MAXLEVEL = 38,
        ITEM_CHEAPREBORN = 39,
        ITEM_CHEAPGIFT = 40,
        ITEM_CUREBAG4 = 41,
        ITEM_XUNZHANG = 42,
        ITEM_ZHIZUNXUNZHANG = 43,
        ITEM_WEAPONUP = 44,
        ITEM_EQUIPUP = 45,
        ITEM_WEAPONSKILLUP = 46,
        ITEM_AVARTBOMB = 47,
        ITEM_PAGSCAR = 48,
        ITEM_PAGDRAGON = 49,
        ITEM_PAGJTL = 50,
        ITEM_WEAPONFAL = 51,
        ITEM_WEAPONKAC = 52,
        ITEM_WEAPONSVD = 53,
        ITEM_WEAPONQBU = 54,
        ITEM_WEAPONRPK = 55,
        ITEM_SMALLXUNZHANG = 56,
        ITEM_ELITE = 57,
        ITEM_NEWSPRINGGIFT = 58,
        ITEM_SUPERDIAMOND = 59,
        ITEM_SUPERGOLD = 60,
        ITEM_DRAGONGIFT = 61,
        ITEM_MARSGIFT = 62,
        ITEM_FIREGIFT = 63,
        ITEM_WHITEENERGYBAG = 64,
        ITEM_GREENENERGYBAG = 65,
        ITEM_BLUEENERGYBAG = 66,
        ITEM_PURPLEENERGYBAG = 67,
        ITEM_GAOSI = 68,
        ITEM_PHOENIX = 69,
        ITEM_GAOSIGIFT = 70,
        ITEM_DRAGONPHOENIXGIFT = 71,
        ITEM_WEAPONALLMAX = 72,
        ITEM_EQUIPALLMAX = 73,
        ITEM_LUCKBAG = 74,
        ITEM_GOLDONCE = 75,
        ITEM_GOLDTEN = 76,
        ITEM_DIAMONDONCE = 77,
        ITEM_DIAMONDTEN = 78,
        ITEM_GOLDEN_1_BUY = 79,
        ITEM_GOLDEN_2_BUY = 80,
        ITEM_GOLDSTARADVANCE = 81,
        ITEM_DIAMONSTARADVANCE = 82,
        ITEM_PLASMA = 83,
        ITEM_CRYSTALGIFT = 84,
        ITEM_TJCARD = 85,
        ITEM_JJCARD = 86,
        ITEM_JGCARD = 87,
        ITEM_LQGIFT = 88,
        ITEM_FQGIFT = 89,
        ITEM_GREENEXPBAG = 90,
        ITEM_BLUEEXPBAG = 91,
        ITEM_PURPLEEXPBAG = 92,
        ITEM_GSGIFT= 93,
        ITEM_JIATELINGIFT= 94,
        ITEM_LEASEAK47= 95,
        ITEM_HONOR = 96,
        ITEM_BASEMATER = 97,
        ITEM_PVPCUREBAG = 98,
        ITEM_HONORDRAGON = 99,
        ITEM_HONORPHOENIX = 100,
        ITEM_HONORGAOSI = 101,
        ITEM_HONORJIATELIN = 102,
        ITEM_HONORDIANJIANG = 103,
        ITEM_HONORFAL = 104,
        ITEM_HONORAK47 = 105,
        ITEM_HONORSVD = 106,
        ITEM_HONORFRF2 = 107,
        ITEM_HONORDSR = 108,
        ITEM_HONORQBU88 = 109,
        ITEM_HONORM82A1 = 110,
        ITEM_HONORMG3 = 111,
        ITEM_HONORKAC = 112,
        ITEM_HONORRPD = 113,
        ITEM_HONORXINGHONG95 = 114,
        ITEM_HONORHELLCROSSBOW = 115,
        ITEM_NINESTARGIFT = 116,
        ITEM_SKILLMAXGIFT = 117,
        ITEM_PVPHELTH = 118,
        ITEM_BASESTONE = 119,
        ITEM_HONOR_BASEMATER = 120,
        ITEM_HONOR_PVPCUREBAG = 121,
        ITEM_HONORBIG = 122,
        ITEM_PVPREBORN = 123,
        ITEM_BASEMATERBIG = 124,
        ITEM_GROWUPGIFT = 125,
        ITEM_FIGHTGIFT = 126,
        ITEM_FIGHTDRAGON = 127,
        ITEM_BIOGUN=128,
        ITEM_DEFENSESTONE=129,
        ITEM_TRHEESTAREXCHANGE=130,             //三星换购
        ITEM_FOURSTAREXCHANGE=131,          //四星换购
        ITEM_FIVESTAREXCHANGE=132,          //五星换购
        ITEM_SIXSTAREXCHANGE=133,          //六星换购
        ITEM_LQEXCHANGE=134,          //龙枪换购
        ITEM_GSEXCHANGE=135,          //高斯换购
        ITEM_FQEXCHANGE=136,          //凤枪换购
        ITEM_GUNEXCHANGE=137,          //换购
        ITEM_ELECTROMAGNETIC=138,  //脉冲狙击枪
        ITEM_DRONEGOLD=139,          //无人机金币养成
        ITEM_DRONEDIAMOND=140,          //无人机钻石养成
        ITEM_DRONEREFRESHPERK=141,          //无人机洗练
        ITEM_ENERGYKEY=142,         //能量钥匙
        ITEM_TENSTARGIFT=143,          //十星枪礼包
        ITEM_TERMINATOR=144,          //终结者
        ITEM_XUANWUGIFT=145,         //玄武礼包
        ITEM_BAIHU=146,//白虎枪
        ITEM_QINGLONG=147,//青龙枪
        ITEM_XUANWU=148,//玄武枪
        ITEM_UNKNOW=149,            //未知
    }

    /// <summary>
    /// Each value is an index into m_itemType. GetIdType returns ITEM_UNKNOW (13) as the type for
    /// kinds it does not map.
    /// </summary>
    public enum EN_ITEMTYPE
    {
        ITEM_WEAPON = 1,
        ITEM_BAG = 2,
        ITEM_MONEY = 3,
        ITEM_ITEM = 4,
        ITEM_WEAPONPART=5,
        ITEM_EQUIP=6,
        ITEM_MEDAL = 7,
        ITEM_SPECIALCLIP=8,
        ITEM_OTHER=9,
        ITEM_SKILL=10,
        ITEM_CHEAP=11,          //特惠
        ITEM_LEASE=12,          //租赁
        ITEM_UNKNOW=13      //未知
    }

    /// <summary>
    /// Each value is an index into m_itemSource. Several methods take the source as a plain int and
    /// index that array directly, so a value outside 0 to 70 throws IndexOutOfRangeException.
    /// ITEM_WHERE (70) is the resting value of curSource.
    /// </summary>
    public enum EN_ITEMSOURCE
    {
        ITEM_SHOP = 1,
        ITEM_BAG = 2,
        ITEM_BUFF = 3,
        ITEM_COSUME = 4,
        ITEM_DIALOGOPEN = 5,
        ITEM_SELL = 6,
        ITEM_LEVELUP = 7,
        ITEM_GIVE = 8,
        ITEM_ENEMYFALL = 9,
        ITEM_SIGN = 10,
        ITEM_ACTIVITY = 11,
        ITEM_ENDLESSSORCE = 12,
        ITEM_ENDLESSRANK = 13,
        ITEM_MISSION = 14,
        ITEM_EXCHANGE = 15,
        ITEM_FIGHT = 16,
        ITEM_STARS = 17,
        ITEM_WEAPON = 18,
        ITEM_successPush = 19,
        ITEM_failPush = 20,
        ITEM_shopPush = 21,
        ITEM_returnPush = 22,
        ITEM_enterPush = 23,
        ITEM_endnessPush = 24,
        ITEM_golden_1Push = 25,
        ITEM_golden_2Push = 26,
        ITEM_golden_3Push = 27,
        ITEM_GUID = 28,
        ITEM_NOSTRENGTH = 29,
        ITEM_EQUIPUPGRADE = 30,
        ITEM_WEAPONUPGRADE = 31,
        ITEM_WEAPONUPSTAR = 32,
        ITEM_WEAPONBREAK = 33,
        ITEM_WEAPONSKILL = 34,
        ITEM_MAINDIAMOND = 35,
        ITEM_MAINGOLD = 36,
        ITEM_MAINGIFT = 37,
        ITEM_7DAYSIGNIN = 38,
        ITEM_GOLDENFIGHT = 39,
        ITEM_GOLDLOTTERYONCE = 40,
        ITEM_GOLDLOTTERYTEN = 41,
        ITEM_DIAMONDLOTTERYONCE = 42,
        ITEM_DIAMONDLOTTERYTEN = 43,
        ITEM_GOLDLUCKY = 44,
        ITEM_DIAMONDLUCKY = 45,
        ITEM_SUPPLY = 46,
        ITEM_WEALTHACTIVITY = 47,
        ITEM_SERVERGET = 48,
        ITEM_HONORSHOP = 49,
        ITEM_BASE = 50,
        ITEM_HONORRANKDAY = 51,
        ITEM_HONORRANKWEEK = 52,
        ITEM_HONORSCORE = 53,
        ITEM_PVPAYSN_SUCCESS_PUSH = 54,
        ITEM_PVPAYSN_FAILE_PUSH = 55,
        ITEM_PVPFIGHT = 56,
        ITEM_PVPFIGHTFALL = 57,
        ITEM_FRAGSELL = 58,
        ITEM_FRAGCOMPOSITION = 59,
        ITEM_MAININTERFACE = 60,
        ITEM_BASEINTERFACE = 61,
        ITEM_PVPINTERFACE = 62,
        ITEM_CARDBOARD = 63,
        ITEM_PLUNDER = 64,
        ITEM_BASEROB = 65,
        ITEM_COLLECTION_ACTIVITY=66,
        ITEM_ENERYKEY=67,   //能量钥匙
        ITEM_DRONEUI=68,    //无人机界面
        ITEM_PVECOMPOUND = 69,
        ITEM_WHERE=70
    }

    /// <summary>
    /// Each value matches the position of its label in m_failReason, for example FAIL_TIMEOVER (4)
    /// gives "超时失败". levelRecord and levelGunRecord take the raw int. In those methods 5 (SUCESS)
    /// and 6 (ENTER) take the success and start paths.
    /// </summary>
    public enum EN_LEVELFAIL
    {
        FAIL_DEAD = 1,
        FAIL_EXIT,
        FAIL_RESET,
        FAIL_TIMEOVER,
        SUCESS,
        ENTER,
        NEXTENTER,
        ENTER_BATTLE,
        SUCCESS_BACK,
        BACK_LEVEL
    }

    /// <summary>levelRecord 的关卡结果：5 通关（TDGAMission.OnCompleted），其余见 levelRecord</summary>
    public enum EN_LEVELSTATE
    {
        LEVEL_WIN = 5,
    }

    string[] m_partLevelUp = new string[6] { string.Empty, "防具-眼镜", "防具-作战服", "防具-靴子", "防具-手套", "防具-防弹衣" };

    /// <summary>
    /// Index 0 is empty, so enums starting at 1 line up. There are 11 entries, so any reason above
    /// 10 throws when indexed. Index 5 is "成功" and index 6 is "关卡进入", the two values levelRecord
    /// treats specially.
    /// </summary>
    string[] m_failReason = new string[11] { string.Empty, "玩家死亡", "主动退出", "主动重玩", "超时失败", "成功", "关卡进入", "直接进入", "进入战斗场景", "成功结算退出",
    "退出到选关界面"};
    /// <summary>
    /// Indexed by EN_ITEMBUY value. Lost also indexes it by its reason, so gold, diamond and honor
    /// spending report the item paid for from this table. A new enum value needs its label inserted
    /// at the same position, or every later label shifts.
    /// </summary>
    string[] m_itemBuy = new string[] {
        string.Empty, "武器商店-黄金AK", "武器商店-老兵FRF2", "武器商店-黄金巴雷特M82A1", "武器商店-AWP", "武器商店-MG3","武器商店-猩红",
        "上阵祝福", "上阵手雷X5", "上阵医疗包X5","上阵火箭筒X5", "极品枪神礼包￥25", "道具补给礼包￥4",
        "狙击枪神礼包￥8","突击枪神礼包￥8", "手雷补给礼包￥2","火箭筒补给礼包￥2","手雷专家礼包￥6",
        "火箭筒专家礼包￥6","新兵礼包￥2","复活礼包￥2","VIP大礼包￥6","20000黄金￥2",
        "110000黄金￥10","230000黄金￥20","420000黄金￥29","200钻石￥2","600钻石￥6",
        "1500钻石￥15","4200钻石￥29","手雷","医疗包","火箭筒","钻石","金币",
        "领取武器-M4A1", "领取武器-MG4", "特殊弹夹", "部件满级", "首次复活￥0.1", "超值礼包￥0.1", "医疗包补给￥4","勋章礼包",
        "至尊勋章礼包", "武器升级", "装备升级", "武器技能升级", "火神炮", "领取武器-SCAR",
        "领取武器-DRAGON", "领取武器-JTL", "武器商店-FAL", "武器商店-KAC","武器商店-SVD",
        "武器商店-QUB", "武器商店-RPK", "勋章补给￥0.1", "限时1折礼包", "新春礼包￥29", "7700钻石￥50",
        "770000黄金￥50","龙枪礼包￥60","战神礼包￥120","火神战斗礼包","白色能量包","绿色能量包",
        "蓝色能量包","紫色能量包","武器商店-高斯狙击枪","武器商店-龙凤呈祥.凤",
        "高斯狙神", "龙凤呈祥套装", "整枪所有部件满级", "装备所有部件满级", "红包",
        "金币单次抽奖", "金币十次抽奖", "钻石单次抽奖", "钻石十次抽奖", "金钱工厂购买1次机会", "百发百中购买1次机会",
        "金币升星", "钻石升星", "电浆枪", "晶体包", "突击枪卡包", "狙击枪卡包", "机关枪卡包", "非大额龙枪礼包", "非大额凤枪礼包",
        "绿色经验卡包", "蓝色经验卡包", "紫色经验卡包","高斯狙击枪礼包","加特林礼包","黄金AK47租赁",
        "荣誉商店道具-荣誉币礼包-RMB","荣誉商店道具-基地升级材料-RMB","荣誉商店道具-PVP医疗包-RMB",
        "荣誉商店枪械-龙枪", "荣誉商店枪械-凤枪", "荣誉商店枪械-高斯狙击枪", "荣誉商店枪械-加特林", "荣誉商店枪械-电浆枪",
        "荣誉商店枪械-FAL", "荣誉商店枪械-AK47","荣誉商店枪械-SVD","荣誉商店枪械-FRF2", "荣誉商店枪械-DSR",
        "荣誉商店枪械-QBU88", "荣誉商店枪械-黄金巴雷特M82A1","荣誉商店枪械-MG3","荣誉商店枪械-KAC", "荣誉商店枪械-RPD",
        "荣誉商店枪械-猩红95","荣誉商店枪械-地狱烈弩",
        "9星礼包","技能满星礼包","道具-PVP医疗包","道具-基地能量石","基地升级材料-荣誉币","PVP医疗包-荣誉币","大额荣誉币",
         "2元复活 PVP专用", "25元基地成长石", "1元成长礼包", "25元对战礼包",
         "战龙","生物枪","防御成长石X5","三星换购","四星换购","五星换购","六星换购","龙枪换购","高斯换购","凤枪换购","换购",
         "脉冲狙击枪","无人机金币养成","无人机钻石养成","无人机洗练","能量钥匙","十星枪礼包","终结者","玄武礼包","白虎枪","青龙枪","玄武枪",
         "未知物品"
        };
    /// <summary>
    /// Indexed by EN_ITEMTYPE value, from 0 (empty) to 13 ("未知"). It is the item-type label passed
    /// to DRItem.buy, DRItem.get and DCItem.consume.
    /// </summary>
    string[] m_itemType = new string[] { string.Empty, "武器", "礼包", "虚拟币", "关卡道具", "枪械部件", "装备部件", "勋章", "特种弹夹", "其他提升", "技能","特惠","租赁","未知"};
    /// <summary>
    /// Indexed by EN_ITEMSOURCE value, from 0 (empty) to 70 ("未知展示"). Gain, buyItem, the fragment
    /// and lease reports and the int overloads of the item reports all read their source label from
    /// here.
    /// </summary>
    string[] m_itemSource = new string[] {
        string.Empty, "商店购买", "礼包开出", "上阵购买", "游戏消耗", "付费弹窗","出售","升级消耗","系统赠送","关卡掉落",
        "签到获得","运营活动","波次奖励","无尽排名","任务奖励","兑换获得","关卡内购买","通关星级奖励","武器界面内购买","胜利结算前弹出",
        "失败复活框消失后弹出","进入商城页面弹出","返回主界面弹出","非新用户第一次进入主界面弹出","进入无尽排行榜界面弹出",
        "黄金工厂结算弹出","百发百中结算弹出","僵尸结算弹出","新手引导","体力不足","装备部件升级","武器部件升级","武器升星",
        "武器突破", "武器技能", "主界面钻石","主界面金币","主界面左侧礼包", "7天连续签到", "赏金奖励获得","金币靶场单次抽奖",
        "金币靶场十次抽奖","钻石靶场单次抽奖", "钻石靶场十次抽奖","金币靶场幸运宝箱","钻石靶场幸运宝箱","漏单补给","理财活动","服务器连接",
        "荣誉商店","基地","荣誉奖励-天排名","荣誉奖励-周排名","荣誉奖励-段位","PVP胜利结算弹出","PVP失败结算弹出","PVP关卡内购买","PVP关卡掉落",
        "碎片出售","碎片合成","主界面","基地界面","PVP界面","翻牌","碎片掠夺","基地掠夺","收集活动","能量钥匙","无人机界面内购买","PVE界面",
        "未知展示"
        };
    /// <summary>
    /// Indexed by EN_MONEYTYPE: 1 is diamond, 2 is RMB, 3 is gold and 4, used for honor, is
    /// labelled "基地货币". Lost and Gain receive the index as mtype.
    /// </summary>
    string[] m_moneyType = new string[] { string.Empty, "钻石", "RMB", "金币","基地货币" };
    /// <summary>
    /// Indexed by the first field of a PVE level id in levelRecord and the second field of a "0_"
    /// instruction in PveDebrisChange. Only 0 to 2 are valid.
    /// </summary>
    string[] m_modeDifficulty = new string[3] { "容易", "普通", "困难" };
    /// <summary>
    /// Holds a single entry, so the level field parsed in levelRecord and PveDebrisChange must be
    /// 0. Any other number throws IndexOutOfRangeException.
    /// </summary>
    string[] m_PVELevel = new string[] { "城市" };

    /// <summary>
    /// The private constructor leaves instance as the only object, so every caller shares the same
    /// m_dic, curSource, POP_PLACE and orderId.
    /// </summary>
    private DataReportManager() { }
    /// <summary>
    /// A scratch event payload that every report clears before use. Keys are always "data1" to
    /// "data3". Dictionary.Add would throw on a duplicate key, so each method adds each key at most
    /// once per report.
    /// </summary>
    Dictionary<string, string> m_dic = new Dictionary<string, string>();
    /// <summary>
    /// Created during static initialization, which also runs the field initializers, including the
    /// Time.time read for GameBeginTime.
    /// </summary>
    public readonly static DataReportManager instance = new DataReportManager();
    /// <summary>
    /// Set by ReportEnter and read only by CostHonorBuy. It stays at whatever was last entered
    /// until ReportEnterReset puts it back to ITEM_WHERE.
    /// </summary>
    private EN_ITEMSOURCE curSource = EN_ITEMSOURCE.ITEM_WHERE;
    /// <summary>
    /// The fallback source used when DataEyeForView, DataEyeForClose, DataEyeForBuy or PushView
    /// receive reason -1. Close and buy reset it to ITEM_SHOP afterwards, while view and PushView
    /// leave it in place for the matching close or buy.
    /// </summary>
    public EN_ITEMSOURCE POP_PLACE = EN_ITEMSOURCE.ITEM_SHOP;
    /// <summary>
    /// The argument Gain passes to GlobalLevelData.GetLevelPage when reporting the star reward
    /// source. Callers must set it before a star reward is reported, or the chapter for 1 is used.
    /// </summary>
    public int STARS_TEMP = 1;
    /// <summary>
    /// Elapsed times in BaseLevel and levelRecord are Time.time minus this value. Whatever assigns
    /// it defines where each measured duration starts, and its initial value is the time when the
    /// instance was built.
    /// </summary>
    public float GameBeginTime = Time.time;
    /// <summary>
    /// Written by ViewItem (when pay is 2) and by PushView, and read by buyItem for the
    /// charge-success call. A buy before any view sends the initial empty string.
    /// </summary>
    private string orderId = string.Empty;             //订单号 计费码
    /// <summary>
    /// The values are indices into m_moneyType. DataEyeForPay and PushView only ever produce
    /// MONEY_RMB or MONEY_DIAMOND.
    /// </summary>
    public enum EN_MONEYTYPE
    {
        MONEY_DIAMOND = 1,
        MONEY_RMB = 2,
        MONEY_GOLD = 3,
        MONEY_HONOR=4,
    }

    public enum EN_PAY_WAY
    {
        SHOP_PAY_NULL = 0,
        SHOP_DIAMOND_200 = 1,
        SHOP_DIAMOND_1000 = 2,
        SHOP_DIAMOND_2000 = 3,
        SHOP_DIAMOND_3000 = 4,
        SHOP_GOLD_20000 = 5,
        SHOP_GOLD_100000 = 6,
        SHOP_GOLD_200000 = 7,
        SHOP_GOLD_300000 = 8,
        SHOP_TUJI = 9,
        SHOP_JUJI = 10,
        SHOP_ZHONGJI = 11,
        SHOP_ITEM = 12,
        SHOP_BOMB = 13,
        SHOP_BAZOOKA = 14,
        SHOP_VIP = 15,
        POPUP_RESURGENCE = 16,
        POPUP_TUJI = 17,
        POPUP_JUJI = 18,
        POPUP_ZHONGJI = 19,
        POPUP_ITEM = 20,
        POPUP_BOMB = 21,
        POPUP_BAZOOKA = 22,
        POPUP_GOLD_GIB = 23,
        POPUP_DIAMOND_BIG = 24,
        POPUP_VIP = 25,
        POP_UP_NEWBIE = 26,
        POP_UP_BOMB_PROFESSER = 27,
        POP_UP_BAZOOKE_PROFESSER = 28,
        POP_UP_EQUIP_MAXLEVEL = 29,
        POP_UP_WEAPON_MAXLEVEL = 30,
        POP_UP_CHEAPGIFT = 31,
        POP_UP_CHEAPREBORN = 32,
        POP_UP_CUREBAG = 33,
        POP_UP_EQUIP_ALLMAX = 34,
        POP_UP_WEAPON_ALLMAX = 35
    }

    public enum EN_PART_TYPE
    {
        EYE = 1,
        BDU,
        SHOES,
        GLOVE,
        ARMOR
    }

    /// <summary>
    /// 基地对战
    /// </summary>
    public void BaseLevel(EN_LEVELFAIL reason,int myPower,int enemyPower,int type)
    {
        // Reports a base battle. data1 is the result label, data2 is "myPower_enemyPower" (for
        // example "1200_1500"), and data3 joins elapsed seconds, the highest level name and the
        // battle kind. Only type 0 is a normal battle; any other value is reported as a plunder
        // battle.
        m_dic.Clear();
        string eventName = "基地对战";
        // The cast is an index into m_failReason, so the enum value must stay in 1 to 10.
        m_dic.Add("data1", m_failReason[(int)reason]);
        m_dic.Add("data2", string.Format("{0}_{1}",myPower,enemyPower));
        if (type == 0)
        {
            m_dic.Add("data3", string.Format("{0}_{1}_普通战斗", (Time.time - GameBeginTime).ToString(), GlobalLevelData.Instance.GetMaxLevelName()));
        }
        else
        {
            m_dic.Add("data3", string.Format("{0}_{1}_掠夺战斗", (Time.time - GameBeginTime).ToString(), GlobalLevelData.Instance.GetMaxLevelName()));
        }

        // The send comes last, after all three keys have been added.
        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 翻牌
    /// </summary>
    /// <param name="costHonor">消耗荣誉币</param>
    /// <param name="itemName">获得的武器名称</param>
    /// <param name="itemNum">获得的武器数量</param>
    public void CardBoard(int costHonor,string itemName,int itemNum)
    {
        // Reports a card flip. The honor cost and item count are sent as decimal strings and the
        // item name as given.
        m_dic.Clear();
        string eventName = "翻牌";
        m_dic.Add("data1", costHonor.ToString());
        m_dic.Add("data2", itemName);
        m_dic.Add("data3",itemNum.ToString());

        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 碎片消耗出售
    /// </summary>
    /// <param name="source">操作来源</param>
    /// <param name="itemName">碎片名称</param>
    /// <param name="costNum">消耗数量</param>
    /// <param name="getHonor">获得荣誉币</param>
    public void FragCostSell(EN_ITEMSOURCE source,string itemName,int costNum,int getHonor)
    {
        m_dic.Clear();
        string eventName = "碎片消耗";
        // This shares the event name "碎片消耗" with FragCostComposition. Readers tell the two apart
        // by the source label in data1 and by data3, which holds an honor amount here and a weapon
        // name there.
        m_dic.Add("data1", m_itemSource[(int)source]);
        // Packs name and count into one value, for example a name followed by "_5" for five
        // fragments.
        m_dic.Add("data2",string.Format("{0}_{1}",itemName,costNum));
        m_dic.Add("data3",getHonor.ToString());

        DREvent.onEvent(eventName,m_dic);
    }

    /// <summary>
    /// 碎片消耗 合成
    /// </summary>
    public void FragCostComposition(EN_ITEMSOURCE source, string itemName, int costNum, string weaponName)
    {
        // Sends the same event name and data1/data2 layout as FragCostSell, but data3 holds the
        // weapon the fragments were combined into.
        m_dic.Clear();
        string eventName = "碎片消耗";
        m_dic.Add("data1", m_itemSource[(int)source]);
        m_dic.Add("data2", string.Format("{0}_{1}", itemName, costNum));
        m_dic.Add("data3", weaponName);

        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 碎片获取
    /// </summary>
    public void FragGet(string fragName, int getNum, EN_ITEMSOURCE source)
    {
        // Reports fragment gain. The fragment name comes first and the source label last, which is
        // the reverse of the source-first order in the two fragment cost reports.
        m_dic.Clear();
        string eventName = "碎片获取";
        m_dic.Add("data1", fragName);
        m_dic.Add("data2", getNum.ToString());
        m_dic.Add("data3", m_itemSource[(int)source]);

        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 枪械升星	枪械名称_枪械星级		升星前枪械总等级_技能等级
    /// </summary>
    public void GunStarUp(string name, int star, int levelall, int skillLevel)
    {
        // Reports a star upgrade. data3 is "levelall_skillLevel", the pre-upgrade total level and
        // skill level as the summary describes.
        m_dic.Clear();
        string eventName = "枪械升星";
        m_dic.Add("data1", name);
        m_dic.Add("data2", star.ToString());
        m_dic.Add("data3", string.Format("{0}_{1}", levelall.ToString(), skillLevel));

        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 枪械强化	武器名称_星级		原始CE值_最终CE值
    /// </summary>
    public void CEChange(string weaponName,int weaponStar,EN_ITEMSOURCE source, int lastCE, int curCE)
    {
        // Reports a change in a weapon's CE value. data1 is "name_star", data2 is the source label
        // and data3 is "lastCE_curCE", for example "800_950" when CE rose by 150.
        m_dic.Clear();
        string eventName = "枪械强化";
        m_dic.Add("data1", string.Format("{0}_{1}",weaponName,weaponStar));
        m_dic.Add("data2", m_itemSource[(int)source]);
        m_dic.Add("data3", string.Format("{0}_{1}",lastCE,curCE));

        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 强化卡点
    /// </summary>
    /// <param name="weaponName">武器名称</param>
    /// <param name="weaponStar">星级</param>
    /// <param name="level">卡点值</param>
    public void IntensifyCardPoint(string weaponName, int weaponStar, int level)
    {
        // Reports a strengthening cap point. Only data1 ("name_star") and data2 are sent; there is
        // no data3.
        m_dic.Clear();
        string eventName = "强化卡点";

        m_dic.Add("data1", string.Format("{0}_{1}",weaponName,weaponStar));
        m_dic.Add("data2", level.ToString());

        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 租赁枪械使用
    /// </summary>
    /// <param name="wpnName">枪械名称</param>
    public void UseLeaseGun(string wpnName)
    {
        // Reports one use of a leased gun in the currently selected level. data3 is always the
        // fixed count "1".
        m_dic.Clear();
        string eventName = "租赁枪械使用";

        m_dic.Add("data1", GlobalLevelData.Instance.GetCurrentSelectLevelName());
        m_dic.Add("data2", wpnName);
        m_dic.Add("data3", "1");
        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 枪械购买
    /// </summary>
    /// <param name="weaponName">武器名称</param>
    public void BuyGun(string weaponName, int from)
    {
        // from is a raw index into m_itemSource and is not checked against the enum, so values
        // outside 0 to 70 throw.
        m_dic.Clear();
        string eventName = "枪械购买";
        m_dic.Add("data1", weaponName);
        m_dic.Add("data2", GlobalLevelData.Instance.GetMaxLevelName());
        m_dic.Add("data3", m_itemSource[from]);
        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 租赁枪械获取
    /// </summary>
    public void GetLeaseGun(string itemName, int reason)
    {
        // reason is a raw index into m_itemSource. data3 holds the highest level name, not the
        // current level.
        m_dic.Clear();
        string eventName = "租赁枪械获取";
        m_dic.Add("data1", itemName);
        m_dic.Add("data2", m_itemSource[reason]);
        m_dic.Add("data3", GlobalLevelData.Instance.GetMaxLevelName());
        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// Maps a BuyManager kind to a two-element array: [0] is an EN_ITEMBUY value and [1] is an
    /// EN_ITEMTYPE value, both as ints. Callers use them directly as indices into m_itemBuy and
    /// m_itemType. A new purchasable kind needs a case here, or it is reported as "未知物品" with type
    /// "未知".
    /// </summary>
    int[] GetIdType(BuyManager.EN_KindType kindId)
    {
        int[] ret = new int[2];
        EN_ITEMBUY id;
        EN_ITEMTYPE type;
        switch (kindId)
        {
            case BuyManager.EN_KindType.e_SmallGold:
                id = EN_ITEMBUY.ITEM_SMALLGOLD;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_BigGOld:
                id = EN_ITEMBUY.ITEM_BIGGOLD;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_VeryBigGold:
                id = EN_ITEMBUY.ITEM_VERYBIGGOLD;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_SmallDiamond:
                id = EN_ITEMBUY.ITEM_SMALLDIAMOND;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_BigDiamond:
                id = EN_ITEMBUY.ITEM_BIGDIAMOND;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_VeryBigDiamond:
                id = EN_ITEMBUY.ITEM_VERYBIGDIAMOND;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_AWP:
                id = EN_ITEMBUY.ITEM_WEAPONAWP;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_M4A1:
                id = EN_ITEMBUY.ITEM_PAGM4A1;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_YellowAK47:
                id = EN_ITEMBUY.ITEM_WEAPONGOLDAK;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_FRF2:
                id = EN_ITEMBUY.ITEM_WEAPONFRF2;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_YellowM82A1:
                id = EN_ITEMBUY.ITEM_WEAPONGOLDM82A1;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_NewBiePre:
                id = EN_ITEMBUY.ITEM_NEWBIRDBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_BestPre:
                id = EN_ITEMBUY.ITEM_FINALGUN;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_VIPPre:
                id = EN_ITEMBUY.ITEM_VIP;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_ItemPre:
                id = EN_ITEMBUY.ITEM_ITEMBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_JJPre:
                id = EN_ITEMBUY.ITEM_JUJIGUN;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_TJPre:
                id = EN_ITEMBUY.ITEM_TUJIGUN;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_ReBornPre:
                id = EN_ITEMBUY.ITEM_REVIVE;
                type = EN_ITEMTYPE.ITEM_OTHER;
                break;
            case BuyManager.EN_KindType.e_AntitankPre:
                id = EN_ITEMBUY.ITEM_GRENADEBUJI;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_rocketPre:
                id = EN_ITEMBUY.ITEM_RPGBUJI;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_DSR1:
                id = EN_ITEMBUY.ITEM_PAGMG4;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_MG3:
                id = EN_ITEMBUY.ITEM_WEAPONMG3;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_XingHang95:
                id = EN_ITEMBUY.ITEM_WEAPONXingHong;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_BigBigGold:
                id = EN_ITEMBUY.ITEM_BIGBigGOLD;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_BigBigDiamond:
                id = EN_ITEMBUY.ITEM_BIGBigDIAMOND;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_AntitankeProfesser:
                id = EN_ITEMBUY.ITEM_GRENADEPROFESSER;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_RocketProfesser:
                id = EN_ITEMBUY.ITEM_RPGPROFESSER;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_XunZhang:
                id = EN_ITEMBUY.ITEM_XUNZHANG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_ZhiZunXunZhang:
                id = EN_ITEMBUY.ITEM_ZHIZUNXUNZHANG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_OnceMaxLevel:
                id = EN_ITEMBUY.ITEM_MAXLEVEL;
                type = EN_ITEMTYPE.ITEM_OTHER;
                break;
            case BuyManager.EN_KindType.e_KAC:
                id = EN_ITEMBUY.ITEM_WEAPONKAC;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_CheapGift:
                id = EN_ITEMBUY.ITEM_CHEAPGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
			case BuyManager.EN_KindType.e_CheapReborn:
				id = EN_ITEMBUY.ITEM_CHEAPREBORN;
				type = EN_ITEMTYPE.ITEM_OTHER;
				break;
			case BuyManager.EN_KindType.e_CureBag:
				id = EN_ITEMBUY.ITEM_CUREBAG4;
				type = EN_ITEMTYPE.ITEM_BAG;
				break;
			case BuyManager.EN_KindType.e_SCAR:
				id = EN_ITEMBUY.ITEM_PAGSCAR;
				type = EN_ITEMTYPE.ITEM_WEAPON;
				break;
			case BuyManager.EN_KindType.e_DRAGON:
				id = EN_ITEMBUY.ITEM_PAGDRAGON;
				type = EN_ITEMTYPE.ITEM_WEAPON;
				break;
			case BuyManager.EN_KindType.e_SVD:
				id = EN_ITEMBUY.ITEM_WEAPONSVD;
				type = EN_ITEMTYPE.ITEM_WEAPON;
				break;
			case BuyManager.EN_KindType.e_QBU:
				id = EN_ITEMBUY.ITEM_WEAPONQBU;
				type = EN_ITEMTYPE.ITEM_WEAPON;
				break;
			case BuyManager.EN_KindType.e_JTL:
				id = EN_ITEMBUY.ITEM_PAGJTL;
				type = EN_ITEMTYPE.ITEM_WEAPON;
				break;
			case BuyManager.EN_KindType.e_RPK:
				id = EN_ITEMBUY.ITEM_WEAPONRPK;
				type = EN_ITEMTYPE.ITEM_WEAPON;
				break;
			case BuyManager.EN_KindType.e_SmallXunZhang:
				id = EN_ITEMBUY.ITEM_SMALLXUNZHANG;
				type = EN_ITEMTYPE.ITEM_BAG;
				break;
			case BuyManager.EN_KindType.e_FAL:
				id = EN_ITEMBUY.ITEM_WEAPONFAL;
				type = EN_ITEMTYPE.ITEM_WEAPON;
				break;
			case BuyManager.EN_KindType.e_ELITE:
				id = EN_ITEMBUY.ITEM_ELITE;
				type = EN_ITEMTYPE.ITEM_BAG;
				break;
			case BuyManager.EN_KindType.e_szBUFF:
				id = EN_ITEMBUY.ITEM_BUFF;
				type = EN_ITEMTYPE.ITEM_ITEM;
				break;
			case BuyManager.EN_KindType.e_szCure:
				id = EN_ITEMBUY.ITEM_HEALTHBAGX5;
				type = EN_ITEMTYPE.ITEM_ITEM;
				break;
			case BuyManager.EN_KindType.e_szRPG:
				id = EN_ITEMBUY.ITEM_RPGX5;
				type = EN_ITEMTYPE.ITEM_ITEM;
				break;
			case BuyManager.EN_KindType.e_szGrenda:
				id = EN_ITEMBUY.ITEM_GRENADEX5;
				type = EN_ITEMTYPE.ITEM_ITEM;
				break;
			case BuyManager.EN_KindType.e_EQUIPPART:
				id = EN_ITEMBUY.ITEM_EQUIPUP;
				type = EN_ITEMTYPE.ITEM_EQUIP;
				break;
			case BuyManager.EN_KindType.e_WEAPONPARTUP:
				id = EN_ITEMBUY.ITEM_WEAPONUP;
				type = EN_ITEMTYPE.ITEM_WEAPONPART;
				break;
			case BuyManager.EN_KindType.e_WEAPONSKILLUP:
				id = EN_ITEMBUY.ITEM_WEAPONSKILLUP;
				type = EN_ITEMTYPE.ITEM_WEAPON;
				break;
			case BuyManager.EN_KindType.e_AvarBomb:
                id = EN_ITEMBUY.ITEM_AVARTBOMB;
                type = EN_ITEMTYPE.ITEM_ITEM;
                break;
            case BuyManager.EN_KindType.e_EQUIPALLMAX:
                id = EN_ITEMBUY.ITEM_EQUIPALLMAX;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_WEAPONALLMAX:
                id = EN_ITEMBUY.ITEM_WEAPONALLMAX;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_NewSpringGift:
                id = EN_ITEMBUY.ITEM_NEWSPRINGGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_SuperDiamond:
                id = EN_ITEMBUY.ITEM_SUPERDIAMOND;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_SuperGold:
                id = EN_ITEMBUY.ITEM_SUPERGOLD;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_DragonGift:
                id = EN_ITEMBUY.ITEM_DRAGONGIFT;
                type = EN_ITEMTYPE.ITEM_CHEAP;
                break;
            case BuyManager.EN_KindType.e_MarsGift:
                id = EN_ITEMBUY.ITEM_MARSGIFT;
                type = EN_ITEMTYPE.ITEM_CHEAP;
                break;
            case BuyManager.EN_KindType.e_FireGift:
                id = EN_ITEMBUY.ITEM_FIREGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_WhiteEnergyBag:
                id = EN_ITEMBUY.ITEM_WHITEENERGYBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_GreenEnergyBag:
                id = EN_ITEMBUY.ITEM_GREENENERGYBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_BlueEnergyBag:
                id = EN_ITEMBUY.ITEM_BLUEENERGYBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_PurpleEnergyBag:
                id = EN_ITEMBUY.ITEM_PURPLEENERGYBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_Gaosi:
                id = EN_ITEMBUY.ITEM_GAOSI;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_Phoenix:
                id = EN_ITEMBUY.ITEM_PHOENIX;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_GaosiGift:
                id = EN_ITEMBUY.ITEM_GAOSIGIFT;
                type = EN_ITEMTYPE.ITEM_CHEAP;
                break;
            case BuyManager.EN_KindType.e_DragonPhoenixGift:
                id = EN_ITEMBUY.ITEM_DRAGONPHOENIXGIFT;
                type = EN_ITEMTYPE.ITEM_CHEAP;
                break;
            case BuyManager.EN_KindType.e_GoldLotteryOnce:
                id = EN_ITEMBUY.ITEM_GOLDONCE;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_GoldLotteryTen:
                id = EN_ITEMBUY.ITEM_GOLDTEN;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_DiamondLotteryOnce:
                id = EN_ITEMBUY.ITEM_DIAMONDONCE;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_DiamondLotteryTen:
                id = EN_ITEMBUY.ITEM_DIAMONDTEN;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_Golden_1_Buy:
                id = EN_ITEMBUY.ITEM_GOLDEN_1_BUY;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_Golden_2_Buy:
                id = EN_ITEMBUY.ITEM_GOLDEN_2_BUY;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_DiamondStarAdvance:
                id = EN_ITEMBUY.ITEM_DIAMONSTARADVANCE;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_Plasma:
                id = EN_ITEMBUY.ITEM_PLASMA;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_CrystalGift:
                id = EN_ITEMBUY.ITEM_CRYSTALGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_TJCard:
                id = EN_ITEMBUY.ITEM_TJCARD;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_JJCard:
                id = EN_ITEMBUY.ITEM_JJCARD;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_JGCard:
                id = EN_ITEMBUY.ITEM_JGCARD;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_LQGift:
                id = EN_ITEMBUY.ITEM_LQGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_FQGift:
                id = EN_ITEMBUY.ITEM_FQGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_GreenExpBag:
                id = EN_ITEMBUY.ITEM_GREENEXPBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_BlueExpBag:
                id = EN_ITEMBUY.ITEM_BLUEEXPBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_PurpleExpBag:
                id = EN_ITEMBUY.ITEM_PURPLEEXPBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_GSGift:
                id = EN_ITEMBUY.ITEM_GSGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_JiaTeLinGift:
                id = EN_ITEMBUY.ITEM_JIATELINGIFT;
                type = EN_ITEMTYPE.ITEM_CHEAP;
                break;
            case BuyManager.EN_KindType.e_LeaseAk47:
                id = EN_ITEMBUY.ITEM_LEASEAK47;
                type = EN_ITEMTYPE.ITEM_LEASE;
                break;
            case BuyManager.EN_KindType.e_Honor:
                id = EN_ITEMBUY.ITEM_HONOR;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_BaseMater:
                id = EN_ITEMBUY.ITEM_BASEMATER;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_PVPCureBag:
                id = EN_ITEMBUY.ITEM_PVPCUREBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_HonorDragon:
                id = EN_ITEMBUY.ITEM_HONORDRAGON;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorPhoenix:
                id = EN_ITEMBUY.ITEM_HONORPHOENIX;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorGaosi:
                id = EN_ITEMBUY.ITEM_HONORGAOSI;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorJiatelin:
                id = EN_ITEMBUY.ITEM_HONORJIATELIN;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorDianjiang:
                id = EN_ITEMBUY.ITEM_HONORDIANJIANG;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorFAL:
                id = EN_ITEMBUY.ITEM_HONORFAL;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorAK47:
                id = EN_ITEMBUY.ITEM_HONORAK47;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorSVD:
                id = EN_ITEMBUY.ITEM_HONORSVD;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorFRF2:
                id = EN_ITEMBUY.ITEM_HONORFRF2;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorDSR:
                id = EN_ITEMBUY.ITEM_HONORDSR;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorQUB88:
                id = EN_ITEMBUY.ITEM_HONORQBU88;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorM82A1:
                id = EN_ITEMBUY.ITEM_HONORM82A1;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorMG3:
                id = EN_ITEMBUY.ITEM_HONORMG3;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorKAC:
                id = EN_ITEMBUY.ITEM_HONORKAC;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorRPD:
                id = EN_ITEMBUY.ITEM_HONORRPD;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorXinghong95:
                id = EN_ITEMBUY.ITEM_HONORXINGHONG95;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_HonorHellCrossBow:
                id = EN_ITEMBUY.ITEM_HONORHELLCROSSBOW;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_NineStarGift:
                id = EN_ITEMBUY.ITEM_NINESTARGIFT;
                type = EN_ITEMTYPE.ITEM_CHEAP;
                break;
            case BuyManager.EN_KindType.e_SkillMaxGift:
                id = EN_ITEMBUY.ITEM_SKILLMAXGIFT;
                type = EN_ITEMTYPE.ITEM_CHEAP;
                break;
            case BuyManager.EN_KindType.e_HonorBaseMaters:
                id = EN_ITEMBUY.ITEM_HONOR_BASEMATER;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_HonorPVPCureBag:
                id = EN_ITEMBUY.ITEM_HONOR_PVPCUREBAG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_HonorBig:
                id = EN_ITEMBUY.ITEM_HONORBIG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_PVPReborn:
                id = EN_ITEMBUY.ITEM_PVPREBORN;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_BaseMaterBig:
                id = EN_ITEMBUY.ITEM_BASEMATERBIG;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_GrowUpGift:
                id = EN_ITEMBUY.ITEM_GROWUPGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_FightGift:
                id = EN_ITEMBUY.ITEM_FIGHTGIFT;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_FightDragon:
                id = EN_ITEMBUY.ITEM_FIGHTDRAGON;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_BioGun:
                id = EN_ITEMBUY.ITEM_BIOGUN;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_DefenseStone:
                id = EN_ITEMBUY.ITEM_DEFENSESTONE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_ThreeStarExchange:
                id = EN_ITEMBUY.ITEM_TRHEESTAREXCHANGE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_FourStarExchange:
                id = EN_ITEMBUY.ITEM_FOURSTAREXCHANGE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_FiveStarExchange:
                id = EN_ITEMBUY.ITEM_FIVESTAREXCHANGE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_SixStarExchange:
                id = EN_ITEMBUY.ITEM_SIXSTAREXCHANGE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_LQExchange:
                id = EN_ITEMBUY.ITEM_LQEXCHANGE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_GSExchange:
                id = EN_ITEMBUY.ITEM_GSEXCHANGE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_FQExchange:
                id = EN_ITEMBUY.ITEM_FQEXCHANGE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_GunExchange:
                id = EN_ITEMBUY.ITEM_GUNEXCHANGE;
                type = EN_ITEMTYPE.ITEM_BAG;
                break;
            case BuyManager.EN_KindType.e_Electromagnetic:
                id = EN_ITEMBUY.ITEM_ELECTROMAGNETIC;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_DroneDiamondUp:
                id = EN_ITEMBUY.ITEM_DRONEDIAMOND;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_DroneRefreshPerk:
                id = EN_ITEMBUY.ITEM_DRONEREFRESHPERK;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_DiamondEnergy:
                id = EN_ITEMBUY.ITEM_ENERGYKEY;
                type = EN_ITEMTYPE.ITEM_MONEY;
                break;
            case BuyManager.EN_KindType.e_TenStarGift:
                id = EN_ITEMBUY.ITEM_TENSTARGIFT;
                type = EN_ITEMTYPE.ITEM_CHEAP;
                break;
            case BuyManager.EN_KindType.e_Terminator:
                id = EN_ITEMBUY.ITEM_TERMINATOR;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_XuanWuGift:
                id = EN_ITEMBUY.ITEM_XUANWUGIFT;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_BaiHu:
                id = EN_ITEMBUY.ITEM_BAIHU;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_QingLong:
                id = EN_ITEMBUY.ITEM_QINGLONG;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            case BuyManager.EN_KindType.e_XuanWu:
                id = EN_ITEMBUY.ITEM_XUANWU;
                type = EN_ITEMTYPE.ITEM_WEAPON;
                break;
            // Any kind without a case reaches this branch, so both labels are the unknown entries
            // and no exception is thrown.
            default:
                id = EN_ITEMBUY.ITEM_UNKNOW;
                type = EN_ITEMTYPE.ITEM_UNKNOW;
                break;
        }
        // The array always has two entries, so callers can read [0] and [1] without checking its
        // length.
        ret[0] = (int)id;
        ret[1] = (int)type;
        return ret;
    }

    public void ReportEnter(EN_ITEMSOURCE source)
    {
        // Remembers the screen the player came from until the next ReportEnter or
        // ReportEnterReset. CostHonorBuy reads this value instead of taking a source argument.
        curSource = source;
    }

    public void ReportEnterReset()
    {
        // ITEM_WHERE maps to the label "未知展示", so honor purchases made after a reset are reported
        // with that source.
        curSource = EN_ITEMSOURCE.ITEM_WHERE;
    }

    public void CostHonorBuy(string itemName)
    {
        m_dic.Clear();
        string eventName = "荣誉商店";
        // The source comes from curSource, so this report is only as accurate as the most recent
        // ReportEnter call.
        m_dic.Add("data1", m_itemSource[(int)curSource]);
        m_dic.Add("data2",itemName);
        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 接入数据分析方法
    /// </summary>
    /// <param name="type">对应DotTable表中的类型</param>
    public void DotPointRecord(int type)
    {
        // Scans every DotRecord row in order. A row fires only when its "type" matches and the
        // current guide step falls inside its min/max range. The first such row sends its
        // "bianhao" value through guideRecord and the loop stops. Rows with a matching type but a
        // step outside their range are skipped, and if nothing matches, nothing is reported.
        for (int i = 0; i < DotRecord.Instance().num(); i++)
        {
            int typeid = DotRecord.Instance().getInt(i, "type");
            if (type == typeid)
            {
                int min = DotRecord.Instance().getInt(i, "pre_guide_point_min");
                int max = DotRecord.Instance().getInt(i, "pre_guide_point_max");
                // getStep() minus one is the step compared with the table range. For example, a
                // step of 4 becomes 3 and matches a row whose min is 2 and max is 5.
                int curStepIndex = GuideSystem.Instance().getStep() - 1; //当前的步骤数
                if (min <= curStepIndex && max >= curStepIndex)
                {
                    // guideRecord clears m_dic itself, and no dictionary work happens here, so
                    // nothing of this method's own is lost.
                    guideRecord(DotRecord.Instance().getInt(i, "bianhao"));
                    break;
                }
            }
        }
    }


    public void DataReportInit()
    {
        // When the switch is on, no agent is set up, but the other report methods still call the
        // SDK classes directly.
        if (!FunctionSwitch.DATAREPORTCLOSE)//数据打点开关
        {
            //实例化统计
            TalkingDataAgent.getInstance();

            // Debug mode is turned off before the agent is initialized with the app and channel
            // ids from FunctionSwitch.
            DCAgent.setDebugMode(false);
            DCAgent.getInstance().initWithAppIdAndChannelId(FunctionSwitch.DATAEYEID, FunctionSwitch.CHANNEL);
            // The cast to int truncates the player's diamond and gold totals before they are sent
            // as starting balances.
            DRCoin.setCoinNum((int)PlayerDataManager.GetInstance().Diamonds, "钻石");
            DRCoin.setCoinNum((int)PlayerDataManager.GetInstance().GoldMoney, "金币");
            string version = FunctionSwitch.VERSION;
            DRAccount.setGameServer(version);
        }
    }

    /// <summary>
    /// 装备接口
    /// </summary>
    public void EquipLevelUp(int type, int level, EN_MONEYTYPE pay, int moneyCount)
    {
    }

    public void useGold(int reason, double use, long left)
    {
        // Gold is money type 3. reason is an EN_ITEMBUY index naming the item paid for, not an
        // EN_ITEMSOURCE value.
        Lost(3, reason, use, left);
    }

    /// <summary>
    /// Shared spending path for gold, diamond and honor. mtype indexes m_moneyType and reason
    /// indexes m_itemBuy. For diamonds (mtype 1) it first also records the purchase of one unit of
    /// that item through TDGAItem. It then reports to DRCoin and sends a "虚拟币消耗" event.
    /// </summary>
    void Lost(int mtype, int reason, double num, long left)
    {
        //统计消耗钻石
        if (mtype == 1)
        {
            GetItemByUseVirtu(m_itemBuy[reason], 1, num);
        }

        string levelinfo = string.Empty;
        // If the next scene's name contains "PlayScene_", "_" plus the current level name is
        // appended to data3. For example, spending inside a level gives the item label followed by
        // "_" and the level name.
        if (GlobalLevelData.Instance.m_nextScene.IndexOf("PlayScene_") > -1)
        {
            levelinfo = "_" + GlobalLevelData.Instance.GetCurrentSelectLevelName();
        }
        // The cast to long drops any fraction of num for DRCoin, while data2 below uses num's own
        // double text, so the two can differ for non-whole amounts.
        DRCoin.lost(m_itemBuy[reason], m_moneyType[mtype], (long) num, left);
        m_dic.Clear();
        string eventName = "虚拟币消耗";
        m_dic.Add("data1",m_moneyType[mtype]);
        m_dic.Add("data2",num + "");
        m_dic.Add("data3",m_itemBuy[reason] + levelinfo);

        DREvent.onEvent(eventName,m_dic);

    }


    /// <summary>
    /// Shared gain path for gold, diamond and honor. Unlike Lost, reason here indexes m_itemSource,
    /// so it names where the currency came from. Diamond gains (mtype 1) are also sent to
    /// TDGAVirtualCurrency.OnReward before the DRCoin call and the "虚拟币获取" event.
    /// </summary>
    void Gain(int mtype, int reason, long num, long left)
    {
        //统计获得钻石
        if (mtype == 1)
        {
            TDGAVirtualCurrency.OnReward(num, m_itemSource[reason]);
        }
        DRCoin.gain(m_itemSource[reason], m_moneyType[mtype], num, left);
        m_dic.Clear();
     
        string eventName = "虚拟币获取";
        m_dic.Add("data1",m_moneyType[mtype]);
        m_dic.Add("data2",num+"");
        string itemSource;
        // Only the star-reward source (17) gets a chapter suffix, taken from STARS_TEMP. If
        // GetLevelPage returned 3, data3 would be "通关星级奖励(第3章)".
        if (reason == (int)EN_ITEMSOURCE.ITEM_STARS)
        {
            itemSource = m_itemSource[reason] + "(第" + GlobalLevelData.Instance.GetLevelPage(STARS_TEMP) + "章)";
        }
        else
        {
            itemSource = m_itemSource[reason];
        }
        m_dic.Add("data3", itemSource);
        DREvent.onEvent(eventName, m_dic);
    }

    /// <summary>
    /// 添加关卡星级打点
    /// </summary>
    public void GetStars(int a, int b, int c)
    {
        // Counts how many of the three values are positive. For a=3, b=0, c=5 the sum is 2, so
        // data2 is "2星" and data3 is "3_0_5". Zero and negative values both count as no star.
        int sum = 0;
        if (a > 0)
        {
            sum++;
        }
        if (b > 0)
        {
            sum++;
        }
        if (c > 0)
        {
            sum++;
        }

        m_dic.Clear();
        string eventName = "关卡星级";
        m_dic.Add("data1",GlobalLevelData.Instance.GetCurrentSelectLevelName());
        m_dic.Add("data2",sum+"星");
        m_dic.Add("data3",a+"_"+b+"_"+c);
        
        DREvent.onEvent(eventName,m_dic);
    }

    /// <summary>
    /// 战斗界面按钮点击数
    /// </summary>
    public void RecordFightButton(string name)
    {
        // Both checks return before touching m_dic. Clicks are reported only when mode groups
        // exist and group 1's unlock level is 10 or less.
        if (SaveManager.Instance.ModeGroup == null)
        { 
            return;
        }
        // Index 1 must exist in ModeGroup, or this line throws before the unlock check.
        if (SaveManager.Instance.ModeGroup[1].GetUnlockLevel() > 10)
        {
            return ;
        }

        m_dic.Clear();
        string eventName = "按钮点击";
        m_dic.Add("data1", name);
        m_dic.Add("data2", GlobalLevelData.Instance.GetCurrentSelectLevelName());
        DREvent.onEvent(eventName,m_dic);
    }

    public void RecordButton(string name)
    {
        // Works like RecordFightButton under the event name "按钮点击2", but with no null or
        // unlock-level checks, so it reports every click.
        m_dic.Clear();
        string eventName = "按钮点击2";
        m_dic.Add("data1",name);
        m_dic.Add("data2",GlobalLevelData.Instance.GetCurrentSelectLevelName());
        
        DREvent.onEvent(eventName,m_dic);
    }

    public void getGoldNew(int reason, long num, long left)
    {
        // Gold gain uses money type 3. reason indexes m_itemSource.
        Gain(3, reason, num, left);
    }

    public void useDiamond(BuyManager.EN_KindType kindid, long use, long left)
    {
        // The diamond spend is keyed by the item kind. GetIdType turns it into an EN_ITEMBUY
        // index, and Lost uses that index both for the label and for the TDGAItem purchase record.
        int[] ids = GetIdType((BuyManager.EN_KindType)kindid);
        Lost(1, ids[0], use, left);
    }

    public void getDiamondNew(int reason, long num, long left)
    {
        // Diamond gain uses money type 1, so Gain also calls TDGAVirtualCurrency.OnReward.
        Gain(1, reason, num, left);
    }

    public void useEnergy(string reason, int use)
    {
        // Energy is reported only to DRCoin, with no DREvent event. The balance is read from
        // EnergyMgr at call time, so it is the remaining balance only if the caller has already
        // deducted the energy.
        DRCoin.lost(reason,"体力",use,EnergyMgr.Instance.getCurrentEnergy());
    }

    public void getEnergy(int reason, int num)
    {
        // reason indexes m_itemSource. As with useEnergy, the balance comes from EnergyMgr when
        // this runs, not from the caller.
        DRCoin.gain(m_itemSource[reason],"体力",num,EnergyMgr.Instance.getCurrentEnergy());
    }

    public void GetHonor(int reason, long num, long left)
    {
        // Honor is money type 4, so its label is "基地货币". Unlike diamonds, it gets no extra
        // TDGAVirtualCurrency call.
        Gain((int)EN_MONEYTYPE.MONEY_HONOR, reason, num, left);
    }

    public void UseHonor(int reason, double use, long left)
    {
        // reason here indexes m_itemBuy, as in every Lost call, rather than a source.
        Lost((int)EN_MONEYTYPE.MONEY_HONOR, reason, use, left);
    }

    /// <summary>
    /// 新手引导
    /// </summary>
    /// <param name="guideId">引导序号</param>
    public void guideRecord(int guideId)
    {
        // Sends only data1, the guide id as a decimal string. DotPointRecord also calls this with
        // the table's "bianhao" value.
        string eventName = "新手引导";
        m_dic.Clear();
        m_dic.Add("data1",guideId.ToString());
        DREvent.onEvent(eventName,m_dic);
    }

    /// <summary>
    /// 任务接入
    /// </summary>
    public void MissionComplete(MissionDataManager.EN_MissionType missionType, string mission)
    {
        // The mission is marked complete in TDGAMission before any event is built, whatever the
        // mission type.
        TDGAMission.OnCompleted(mission);
        string eventName="任务";
        m_dic.Clear();
        // Each case sets a Chinese category label in data1 and the mission in data2. A type with
        // no case still sends the "任务" event, but with an empty payload.
        switch (missionType)
        {
            case MissionDataManager.EN_MissionType.e_mainLine:
                m_dic.Add("data1", "主线");
                m_dic.Add("data2", mission);
                break;
            case MissionDataManager.EN_MissionType.e_daily:
                m_dic.Add("data1", "日常");
                m_dic.Add("data2", mission);
                break;
            case MissionDataManager.EN_MissionType.e_attMonthDay:
                m_dic.Add("data1", "签到");
                m_dic.Add("data2",mission);
                break;
            case MissionDataManager.EN_MissionType.e_attMonthAll:
                m_dic.Add("data1", "累计签到");
                m_dic.Add("data2", mission);
                break;
            case MissionDataManager.EN_MissionType.e_continueSignIn:
                m_dic.Add("data1", "7天连续签到");
                m_dic.Add("data2", mission);
                break;
            case MissionDataManager.EN_MissionType.e_activeSignIn:
                m_dic.Add("data1", "活动7天连续签到");
                m_dic.Add("data2",mission);
                break;
        }
        DREvent.onEvent(eventName,m_dic);
    }

    /// <summary>
    /// 关卡接入
    /// </summary>
    public void levelRecord(string levelId, int failReason)
    {
        // 6 starts a TalkingData mission and 5 completes it. Every other value is reported as a
        // failure with its m_failReason label.
        switch (failReason)
        {
            case 6:
                TDGAMission.OnBegin(levelId);
                break;
            case 5:
                TDGAMission.OnCompleted(levelId);
                break;
            default:
                TDGAMission.OnFailed(levelId, m_failReason[failReason]);
                break;
        }

        // The TDGAMission call above always runs first. The event layout below then depends on the
        // current mode: endless, PVE cooperative, or everything else.
        m_dic.Clear();
        string eventName = "关卡使用";

        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            m_dic.Add("data1", "无尽模式");
            // When entering (6), data2 is the fixed "进入" with no time. Any other result sends the
            // level id and the seconds since GameBeginTime.
            if (failReason != 6)
            {
                m_dic.Add("data2", levelId);
                m_dic.Add("data3", (Time.time - GameBeginTime).ToString());
            }
            else
            {
                m_dic.Add("data2", "进入");
            }
            DREvent.onEvent(eventName, m_dic);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            // A PVE level id must have at least three "_"-separated fields, with the first two
            // being integers. For example "1_0_3" becomes "普通_城市_3". Too few fields, non-numeric
            // parts or out-of-range indices throw before any event is sent.
            string[] info = levelId.Split('_');
            levelId =m_modeDifficulty[(int.Parse(info[0]))] + "_" + m_PVELevel[(int.Parse(info[1]))] + "_" + info[2];
            m_dic.Add("data1","合作模式");
            m_dic.Add("data2",levelId);
            m_dic.Add("data3",m_failReason[failReason]);
            DREvent.onEvent(eventName, m_dic);
        }
        else
        {
            // In this branch data2 is the result label for every reason. Only entering (6) leaves
            // out the elapsed time.
            m_dic.Add("data1",levelId) ;
            m_dic.Add("data2",m_failReason[failReason]);
            if (failReason != 6) { 
                m_dic.Add("data3",(Time.time - GameBeginTime).ToString());
            }
            DREvent.onEvent(eventName, m_dic);
        }
    }

    /// <summary>
    /// 5 is reported as completed, and any other value, including 6, as failed with its
    /// m_failReason label.
    /// </summary>
    public void levelGunRecord(string levelId, int failReason)
    {
        // Unlike levelRecord, there is no start case here. Passing 6 calls OnFailed with the label
        // "关卡进入".
        if (failReason == 5) { TDGAMission.OnCompleted(levelId); }
        else { TDGAMission.OnFailed(levelId, m_failReason[failReason]); }

        StringBuilder gunName = new StringBuilder();
        ST_WEAPON weapon;
        // Lists the three loadout slots in order: assault rifle, sniper rifle and machine gun. A
        // slot is included only when its unique id is positive. Slots after the first start with
        // "_", so an empty first slot gives a string that begins with "_", for example
        // "_(狙击枪:name_CE)".
        if (PlayerDataManager.GetInstance().P_weaponData[0].m_UniqueID > 0)
        {
            weapon = WeaponDataManager.instance.GetWeaponDataByUniqueID(PlayerDataManager.GetInstance().P_weaponData[0].m_UniqueID);
            gunName.Append("(突击步枪:" + weapon.Name + "_" + weapon.CE + ")");
        }
        if (PlayerDataManager.GetInstance().P_weaponData[1].m_UniqueID > 0)
        {
            weapon = WeaponDataManager.instance.GetWeaponDataByUniqueID(PlayerDataManager.GetInstance().P_weaponData[1].m_UniqueID);
            gunName.Append("_(狙击枪:" + weapon.Name + "_" + weapon.CE + ")");
        }
        if (PlayerDataManager.GetInstance().P_weaponData[2].m_UniqueID > 0)
        {
            weapon = WeaponDataManager.instance.GetWeaponDataByUniqueID(PlayerDataManager.GetInstance().P_weaponData[2].m_UniqueID);
            gunName.Append("_(机关枪:" + weapon.Name + "_" + weapon.CE + ")");
        }
        m_dic.Clear();
        string eventName = "枪械使用";
        // Adventure mode uses the given levelId in data1. Other modes use the current selected
        // level name. In both cases data2 is "playerLevel_equipCombatAdd" and the gun list is left
        // out when entering (6).
        if(GlobalLevelData.Instance.CurModeType==EN_MODETYPE.E_Adventure){
            m_dic.Add("data1", levelId);
            m_dic.Add("data2",PlayerDataManager.GetInstance().GetPlayerLevel()+"_"+ PlayerDataManager.GetInstance().m_playerData.hero_Equip_combat_add);
            if (failReason != 6)
            {
                m_dic.Add("data3",gunName.ToString());
            }
            DREvent.onEvent(eventName, m_dic);
        }else
        {
            m_dic.Add("data1",GlobalLevelData.Instance.GetCurrentSelectLevelName());
            // Outside adventure mode, data2 is added only when m_playerData is non-null, so the
            // event may carry just data1 and data3.
            if (PlayerDataManager.GetInstance().m_playerData != null)
            {
                m_dic.Add("data2",PlayerDataManager.GetInstance().GetPlayerLevel()+"_"+ PlayerDataManager.GetInstance().m_playerData.hero_Equip_combat_add);
            }
            
            if (failReason != 6)
            {
                m_dic.Add("data3", gunName.ToString());
            }
            DREvent.onEvent(eventName, m_dic);
        }
        
    }

    public void LevelAction(int levelId, int state)
    {
        m_dic.Clear();
        string eventName = "关卡行为";
        // The level id is prefixed with "关卡_", and state is sent as plain digits without a label
        // lookup.
        m_dic.Add("data1","关卡_"+levelId);
        m_dic.Add("data2",state + "");
        DREvent.onEvent(eventName,m_dic);
    }

    
    public void PaySdk(string id, string price, string result, string returnCode, string payMethod)
    {
        // The payment is forwarded to ZennebexDataAnalyse.pay and then to
        // DCVirtualCurrency.paymentSuccess, with id used for both of the first two arguments.
        // double.Parse throws on a price string that is not a number, after the first call has
        // already been made.
        ZennebexDataAnalyse.pay(id, price, result, returnCode, payMethod);
        DCVirtualCurrency.paymentSuccess(id, id, double.Parse(price), "RMB", payMethod);
    }

    

    /// <summary>
    /// 获取物品时的打点方法
    /// </summary>
    public void GetItemForGame(int itemId, int itemType, int num, string reason)
    {
        // itemId and itemType are indices into m_itemBuy and m_itemType, while reason is the
        // already-resolved text. The item is reported to DRItem.get and then as a "道具获得" event
        // with the same values.
        DRItem.@get(m_itemBuy[itemId], m_itemType[itemType], num, reason);
        m_dic.Clear();
        string eventName = "道具获得";
        m_dic.Add("data1",m_itemBuy[itemId]);
        m_dic.Add("data2",num+"");
        m_dic.Add("data3",reason);
        DREvent.onEvent(eventName,m_dic);
    }

    /// <summary>
    /// 抽奖产出
    /// </summary>
    public void LotteryGet(string itemName, int num, int reason)
    {
        // Only the seven lottery and energy-key sources produce an "抽奖产出" event. Any other reason
        // does nothing. data2 is "name*num", for example a weapon name followed by "*2".
        switch (reason)
        {
            case (int)EN_ITEMSOURCE.ITEM_GOLDLOTTERYONCE:
            case (int)EN_ITEMSOURCE.ITEM_GOLDLOTTERYTEN:
            case (int)EN_ITEMSOURCE.ITEM_DIAMONDLOTTERYONCE:
            case (int)EN_ITEMSOURCE.ITEM_DIAMONDLOTTERYTEN:
            case (int)EN_ITEMSOURCE.ITEM_GOLDLUCKY:
            case (int)EN_ITEMSOURCE.ITEM_DIAMONDLUCKY:
            case (int)EN_ITEMSOURCE.ITEM_ENERYKEY:
                string itemSource = m_itemSource[reason];
                m_dic.Clear();
                string eventName = "抽奖产出";
                m_dic.Add("data1",itemSource);
                m_dic.Add("data2",itemName+"*"+num);
                DREvent.onEvent(eventName,m_dic);
                break;
        }
    }

    /// <summary>
    /// 获取物品时的打点方法
    /// </summary>
    public void GetItemForGame(int itemId, int itemType, int num, int reason)
    {
        // Resolves the int source through m_itemSource and then delegates to the string overload,
        // so both overloads send the same event.
        string source = m_itemSource[reason];
        GetItemForGame(itemId, itemType, num, source);
    }



    /// <summary>
    /// 游戏中使用物品
    /// </summary>
    public void ConsumeItemForGame(int itemId, int itemType, int num, string reason)
    {
        // Reports consumption three times in order: DCItem.consume, the "道具使用" event, and
        // TDGAItem.OnUse with the item label and count. The itemType label reaches only DCItem.
        DCItem.consume(m_itemBuy[itemId], m_itemType[itemType], num, reason);
        m_dic.Clear();
        string eventName = "道具使用";
        m_dic.Add("data1",m_itemBuy[itemId]);
        m_dic.Add("data2",num+"");
        m_dic.Add("data3",reason);
        DREvent.onEvent(eventName,m_dic);
        TDGAItem.OnUse(m_itemBuy[itemId], num);
    }

    public void ConsumeItemForGame(int itemId, int itemType, int num, int reason)
    {
        // The int reason is turned into its m_itemSource label before the string overload runs.
        string source = m_itemSource[reason];
        ConsumeItemForGame(itemId, itemType, num, source);
    }


    public void GetItemForUp(string itemname, int num, int reason)
    {
    }

    public void GetItemForUp(string itemname, int num, string reason)
    {
    }

    public void ConsumItemForUp(string itemname, int num, int reason)
    {
    }

    /// <summary>
    /// 购买物品的打点方法
    /// </summary>
    private void buyItem(int itemId, int itemType, int num, double money, int moneyType, int r)
    {

        // Every purchase is first reported to DRItem.buy, whatever the currency. Only RMB (2) and
        // diamond (1) purchases get further reporting.
        DRItem.buy(m_itemBuy[itemId], m_itemType[itemType], num, money, m_moneyType[moneyType],m_itemSource[r]);

        // RMB path. It sends "计费点购买" with the highest level name, and when GetPayTime() is 1 it
        // also sends "首次购买" reusing the same payload. It then rebuilds the payload as a "计费点转换"
        // success and confirms the charge for the orderId stored by the last view report.
        if (moneyType == 2)
        {
            m_dic.Clear();
            string eventName = "计费点购买";
            m_dic.Add("data1",m_itemBuy[itemId]);
            m_dic.Add("data2",GlobalLevelData.Instance.GetMaxLevelName());
            DREvent.onEvent(eventName,m_dic);
            if (SaveManager.Instance.GetPayTime() == 1)
            {
                eventName = "首次购买";
                DREvent.onEvent(eventName,m_dic);
            }
            m_dic.Clear();
            eventName = "计费点转换";
            m_dic.Add("data1",m_itemBuy[itemId]);
            m_dic.Add("data2",m_itemSource[r]);
            m_dic.Add("data3","成功");
            DREvent.onEvent(eventName,m_dic);
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }else if(moneyType==1)
        {
            // Diamond purchases are recorded as TDGAItem purchases with the count and price.
            GetItemByUseVirtu(m_itemBuy[itemId], num, money);
        }
    }

    /// <summary>
    /// The item is the label text, not the id, and money is passed through unchanged.
    /// </summary>
    private void GetItemByUseVirtu(string item,int num,double money)
    {
        TDGAItem.OnPurchase(item, num, money);
    }

    private void ViewItem(int itemId, int itemType, int num, double money, int moneyType,int reason,int pay)
    {
        // Only RMB goods are reported here. pay 1 is labelled "取消" and any other value "展示". Only
        // pay 2 builds a new orderId and opens a charge request for it, which buyItem later
        // confirms.
        if (moneyType == 2)
        {
            m_dic.Clear();
            string eventName = "计费点转换";
            m_dic.Add("data1",m_itemBuy[itemId]);
            m_dic.Add("data2",m_itemSource[reason]);
            m_dic.Add("data3",pay == 1 ? "取消" : "展示");
            DREvent.onEvent(eventName, m_dic);
            if (pay == 2)
            {
                // The id is the device identifier, current time and a random float from 1 to 10
                // concatenated as text. A second view before a buy replaces it.
                orderId = SystemInfo.deviceUniqueIdentifier + Time.time + UnityEngine.Random.Range(1f, 10f);      //订单号 计费码
                TDGAVirtualCurrency.OnChargeRequest(orderId, m_itemBuy[itemId], money, "CNY", 1, "短信");
            }
        }
    }

    public void DataEyeForView(BuyManager.EN_KindType kindId, int reason)
    {
        // Passing -1 means "use POP_PLACE". View does not reset POP_PLACE, so the same place is
        // still there when the matching close or buy reports.
        if (reason == -1)
        {
            reason = (int)POP_PLACE;
        }
        DataEyeForPay(kindId, 2, reason);
    }

    public void DataEyeForClose(BuyManager.EN_KindType kindId, int reason)
    {
        if (reason == -1)
        {
            reason = (int)POP_PLACE;
        }
        // pay code 1 is close. POP_PLACE goes back to ITEM_SHOP only after the report, so this
        // report still uses the popup place.
        DataEyeForPay(kindId, 1, reason);
        POP_PLACE = EN_ITEMSOURCE.ITEM_SHOP;
    }

    public void DataEyeForBuy(BuyManager.EN_KindType kindId, int reason)
    {
        if (reason == -1)
        {
            reason = (int)POP_PLACE;
        }
        // pay code 0 is buy. As with close, POP_PLACE is reset only after the report has used it.
        DataEyeForPay(kindId, 0, reason);
        POP_PLACE = EN_ITEMSOURCE.ITEM_SHOP;
    }

    void DataEyeForPay(BuyManager.EN_KindType kindId, int pay, int reason)
    {
        // Central buy/view/close path. It looks up the kind's price and unit, treats any unit
        // other than RMB as diamond, and maps the kind to item and type indices. pay 0 goes to
        // buyItem with a count of 1; pay 1 and 2 go to ViewItem.
        BuyManager.KindsInfo kindInfo = BuyManager.GetInstance().GetKindsById(kindId);
        int moneyType = kindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB ? (int)EN_MONEYTYPE.MONEY_RMB : (int)EN_MONEYTYPE.MONEY_DIAMOND;
        double money = kindInfo.goodPrice;
        int[] ids = GetIdType(kindId);
        if (pay == 0)
        {
            buyItem(ids[0], ids[1], 1, money, moneyType,reason);
        }
        else
        { 
            ViewItem(ids[0],ids[1],1,money,moneyType,reason,pay);
        }
    }

    public void BaseDevelopment(int level, int stoneLevel)
    {
        m_dic.Clear();
        string eventName = "基地养成";
        // Both numbers are sent as plain decimal strings, with no label lookup.
        m_dic.Add("data1",level+"");
        m_dic.Add("data2",stoneLevel+"");
        DREvent.onEvent(eventName,m_dic);
    }

    /// <summary>
    /// Like DataEyeForView but for promotional pushes. data2 adds "_" plus pos_level to the source
    /// label. Every push of an RMB item builds a fresh orderId and charge request, so a later
    /// DataEyeForBuy confirms the most recent push. Non-RMB items produce nothing, and POP_PLACE is
    /// not reset.
    /// </summary>
    public void PushView(BuyManager.EN_KindType kindId, int reason,string pos_level)
    {
        if (reason == -1)
        {
            reason = (int)POP_PLACE;
        }
        BuyManager.KindsInfo kindInfo = BuyManager.GetInstance().GetKindsById(kindId);
        int moneyType = kindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB ? (int)EN_MONEYTYPE.MONEY_RMB : (int)EN_MONEYTYPE.MONEY_DIAMOND;
        double money = kindInfo.goodPrice;
        int[] ids = GetIdType(kindId);
        if (moneyType == (int)EN_MONEYTYPE.MONEY_RMB)
        {
            m_dic.Clear();
            string eventName = "计费点转换";
            m_dic.Add("data1",m_itemBuy[ids[0]]);
            m_dic.Add("data2",m_itemSource[reason]+"_"+pos_level);
            m_dic.Add("data3","展示");
            DREvent.onEvent(eventName,m_dic);
            orderId = SystemInfo.deviceUniqueIdentifier + Time.time + UnityEngine.Random.Range(1f, 10f);      //订单号 计费码
            TDGAVirtualCurrency.OnChargeRequest(orderId, m_itemBuy[ids[0]], money, "CNY", 1, "短信");
        }
    }

    public void PveDebrisChange(string name, string num, string instructions)
    {
        m_dic.Clear();
        string eventName = "合作奖励碎片变化";
        m_dic.Add("data1",name);
        m_dic.Add("data2",num);
        // instructions starts with a 0 or 1 action code. "0_d_l_x" becomes a gain text, for
        // example "0_2_0_5" gives "获取:困难_城市_5". A code of 1 becomes the fixed combine-cost text,
        // and any other code is sent unchanged. A non-numeric first field throws before the event
        // is sent.
        string[] strTemp = instructions.Split('_');
        if (int.Parse(strTemp[0]) == 0)
        {
            // A gain string needs four fields, with the difficulty in 0 to 2 and the level equal
            // to 0, or the indexing or Split result throws.
            instructions = string.Format("获取:{0}_{1}_{2}", m_modeDifficulty[int.Parse(strTemp[1])], m_PVELevel[int.Parse(strTemp[2])], strTemp[3]);
        }
        else if (int.Parse(strTemp[0]) == 1)
        {
            instructions = "消耗:合成消耗";
        }
        m_dic.Add("data3",instructions);
        DREvent.onEvent(eventName,m_dic);
    }

    /// <summary>
    /// 接口监测代码
    /// </summary>
    public void InterfaceChecking()
    {
        // Sends a fixed marker event with data1 set to "autoclick" and no caller-supplied data.
        m_dic.Clear();
        string eventName = "JieKou";
        m_dic.Add("data1","autoclick");
        DREvent.onEvent(eventName,m_dic);
    }
}
