/*
 * Loads the goods table once into purchase entries keyed by id and runs both purchase paths.
 * Real-money purchases go out through SdkManager.Pay at the price for the chosen payment method,
 * and the order is kept in instance fields until PayResult arrives. Currency purchases deduct
 * diamonds or gold on the spot. Both paths end in AddObject, which grants the contents, counts the
 * purchase and refreshes the UI. A diamond purchase that failed for lack of diamonds can be parked
 * with ReturnSuccessBuy, and the next successful real-money payment completes it.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 计费点管理：商品种类表（Resources/goods.csv，一行一个计费点：价格、币种、发放内容、弹框样式、限购），
/// 人民币购买走 SdkManager 的支付 SDK，钻石/金币购买在本地扣款，成功后按种类发放。
/// </summary>
public class BuyManager
{
    /// <summary>
    /// 计费点 id（goods 表 ID 列；shop/gifts/honorshop 表的 goods_ID、hero 表的 hero_product 都是它）。
    /// 没有名字的 id（如角色商品）也可以出现在表里，按数字转换使用。
    /// </summary>
    public enum EN_KindType
    {
        /// <summary>
        /// e_Null (0) is the idle value of CurBuyKindType. The numbers must stay in step with the
        /// ID column, because LoadKinds casts table values straight into this enum.
        /// </summary>
        e_Null = 0,
        e_SmallDiamond = 1,
        e_BigDiamond = 2,
        e_SmallGold = 3,
        e_YellowAK47 = 4,
        e_FRF2 = 5,
        e_NewBiePre = 6,
        e_szGrenda = 7,
        e_LeaseAk47 = 8,
        e_VIPPre = 9,
        e_BigGOld = 10,
        e_BigBigGold = 11,
        e_VeryBigGold = 12,
        e_BigBigDiamond = 13,
        e_VeryBigDiamond = 14,
        e_SuperDiamond = 15,
        e_SuperGold = 16,
        e_YellowM82A1 = 20,
        e_AWP = 21,
        e_MG3 = 22,
        e_XingHang95 = 23,
        e_M4A1 = 24,
        e_FAL = 25,
        e_KAC = 26,
        e_SVD = 27,
        e_QBU = 28,
        e_RPK = 29,
        e_SCAR = 30,
        e_DRAGON = 31,
        e_JTL = 32,
        e_Gaosi = 33,
        e_Phoenix = 34,
        e_Plasma = 35,
        e_DSR1 = 36,
        e_BioGun = 37,
        e_Electromagnetic = 38,
        e_Terminator = 39,
        e_BaiHu = 40,
        e_QingLong = 41,
        e_XuanWu = 42,
        e_FightDragon = 43,
        e_BestPre = 50,
        e_ItemPre = 51,
        e_JJPre = 52,
        e_TJPre = 53,
        e_AntitankPre = 54,
        e_rocketPre = 55,
        e_AntitankeProfesser = 56,
        e_RocketProfesser = 57,
        e_ReBornPre = 58,
        e_CheapReborn = 59,
        e_CheapGift = 60,
        e_CureBag = 61,
        e_XunZhang = 62,
        e_ZhiZunXunZhang = 63,
        e_SmallXunZhang = 64,
        e_ELITE = 65,
        e_NewSpringGift = 66,
        e_DragonGift = 67,
        e_MarsGift = 68,
        e_FireGift = 69,
        e_GaosiGift = 70,
        e_DragonPhoenixGift = 71,
        e_CrystalGift = 72,
        e_LQGift = 73,
        e_FQGift = 74,
        e_GSGift = 75,
        e_JiaTeLinGift = 76,
        e_NineStarGift = 77,
        e_SkillMaxGift = 78,
        e_TenStarGift = 79,
        e_XuanWuGift = 80,
        e_GrowUpGift = 81,
        e_FightGift = 82,
        e_Drone4 = 83,
        e_szBUFF = 84,
        e_szCure = 85,
        e_szRPG = 86,
        e_AvarBomb = 87,
        e_OnceMaxLevel = 88,
        e_EQUIPPART = 89,
        e_WEAPONPARTUP = 90,
        e_WEAPONSKILLUP = 91,
        e_WEAPONALLMAX = 92,
        e_EQUIPALLMAX = 93,
        e_WhiteEnergyBag = 94,
        e_GreenEnergyBag = 95,
        e_BlueEnergyBag = 96,
        e_PurpleEnergyBag = 97,
        e_GreenExpBag = 98,
        e_BlueExpBag = 99,
        e_PurpleExpBag = 100,
        e_HonorPVPCureBag = 101,
        e_HonorFAL = 103,
        e_HonorBaseMaters = 104,
        e_Honor = 105,
        e_BaseMater = 106,
        e_PVPCureBag = 107,
        e_HonorBig = 108,
        e_PVPReborn = 109,
        e_BaseMaterBig = 110,
        e_DefenseStone = 111,
        e_LQExchange = 112,
        e_GSExchange = 113,
        e_FQExchange = 114,
        e_GoldLotteryOnce = 115,
        e_GoldLotteryTen = 116,
        e_DiamondLotteryOnce = 117,
        e_DiamondLotteryTen = 118,
        e_Golden_1_Buy = 119,
        e_Golden_2_Buy = 120,
        e_DiamondStarAdvance = 121,
        e_TJCard = 122,
        e_JJCard = 123,
        e_JGCard = 124,
        e_ThreeStarExchange = 125,
        e_FourStarExchange = 126,
        e_FiveStarExchange = 127,
        e_SixStarExchange = 128,
        e_GunExchange = 129,
        e_DroneDiamondUp = 130,
        e_DroneRefreshPerk = 131,
        e_DiamondEnergy = 132,
        e_SixStarSnipe = 133,
        e_HonorDragon = 140,
        e_HonorPhoenix = 141,
        e_HonorGaosi = 142,
        e_HonorJiatelin = 143,
        e_HonorDianjiang = 144,
        e_HonorAK47 = 145,
        e_HonorSVD = 146,
        e_HonorFRF2 = 147,
        e_HonorDSR = 148,
        e_HonorQUB88 = 149,
        e_HonorM82A1 = 150,
        e_HonorMG3 = 151,
        e_HonorKAC = 152,
        e_HonorRPD = 153,
        e_HonorXinghong95 = 154,
        e_HonorHellCrossBow = 155,
    }

    /// <summary>弹框打点的来源位置（DataReportManager.EN_ITEMSOURCE 的值）</summary>
    public enum EN_IsBuy
    {
        /// <summary>
        /// Defined from EN_ITEMSOURCE values so each one can be cast back to that enum when
        /// reporting.
        /// </summary>
        E_POP_UP_BIG_FORM = (int)DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT,     //关卡内复活大框
        E_POP_UP_PVP = (int)DataReportManager.EN_ITEMSOURCE.ITEM_PVPFIGHT,       //PVP 关卡内复活
    }

    /// <summary>一个计费点</summary>
    public class KindsInfo
    {
        public EN_KindType kindId;
        public GameDefine.EN_UnitType goodUnit = GameDefine.EN_UnitType.UnitNull;
        public float goodPrice;                 //短信/SDK 价格，或钻石、金币、荣誉数
        public float wechatPrice;               //微信价格
        public float alipayPrice;               //支付宝价格
        public List<GameDefine.ObjectInfo> objList = new List<GameDefine.ObjectInfo>();
        public int showType;                    //PresentModel 的弹框样式，0 不弹
        public string preName = string.Empty;   //弹框图片
        public string decribe = string.Empty;   //标题
        public string goodDes = string.Empty;   //描述
        public uint buyLimit;                   //限购次数，0 不限
        public bool reBuy;                      //可重复购买（不算“已拥有”）

        public KindsInfo Clone()
        {
            // MemberwiseClone copies fields only, so objList gets a new list and adding or
            // removing entries on the copy leaves the cached entry unchanged.
            KindsInfo copy = (KindsInfo)MemberwiseClone();
            copy.objList = new List<GameDefine.ObjectInfo>(objList);
            return copy;
        }
    }

    private static BuyManager m_instance;
    public static BuyManager GetInstance()
    {
        // Created on the first call, and the private constructor makes this the only way to get an
        // instance.
        if (m_instance == null)
        {
            m_instance = new BuyManager();
        }
        return m_instance;
    }

    /// <summary>当前弹出/购买的计费点</summary>
    public EN_KindType CurBuyKindType = EN_KindType.e_Null;
    /// <summary>弹框来源（复活框写入）</summary>
    public DataReportManager.EN_PAY_WAY m_payWay = DataReportManager.EN_PAY_WAY.SHOP_PAY_NULL;

    /// <summary>
    /// These four collections are filled together by LoadKinds, and m_kinds being null marks the
    /// table as not yet loaded.
    /// </summary>
    Dictionary<EN_KindType, KindsInfo> m_kinds;
    Dictionary<EN_KindType, string> m_buyIds;
    Dictionary<EN_KindType, HStoreData> m_storeData;
    /// <summary>PVP/荣誉商店的计费点：支付成功后由调用方向服务器确认再发放，这里不发</summary>
    HashSet<EN_KindType> m_serverKinds;

    //进行中的人民币订单
    EN_PAYMENT m_payment;
    /// <summary>
    /// Only one order is pending at a time: a second ShopBuy before PayResult overwrites the
    /// method, price and source, and PayResult uses whatever is stored.
    /// </summary>
    float m_payPrice;
    DataReportManager.EN_ITEMSOURCE m_paySource = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;

    //钻石不足时记下的购买，补足钻石后自动完成
    KindsInfo m_returnInfo;
    DataReportManager.EN_ITEMSOURCE m_returnFrom;
    Action m_returnAction;

    private BuyManager()
    {
    }

    void LoadKinds()
    {
        // Only the first call loads, and the table is never reread afterwards.
        if (m_kinds != null)
        {
            return;
        }
        m_kinds = new Dictionary<EN_KindType, KindsInfo>();
        m_buyIds = new Dictionary<EN_KindType, string>();
        m_storeData = new Dictionary<EN_KindType, HStoreData>();
        m_serverKinds = new HashSet<EN_KindType>();
        CSVReader table = goods.Instance();
        for (int i = 0; i < table.num(); i++)
        {
            KindsInfo info = new KindsInfo();
            info.kindId = (EN_KindType)table.getInt(i, "ID");
            info.goodUnit = (GameDefine.EN_UnitType)table.getInt(i, "unit");
            info.goodPrice = table.getFloat(i, "price");
            info.wechatPrice = table.getFloat(i, "wechat_price");
            info.alipayPrice = table.getFloat(i, "alipay_price");
            info.objList = ParseObjects(table.get(i, "objects"));
            info.showType = table.getInt(i, "show_type");
            info.preName = table.get(i, "pre_name");
            info.decribe = table.get(i, "describe");
            info.goodDes = table.get(i, "good_des");
            // Negative limits clamp to 0 (unlimited) before the uint cast, so -1 becomes 0 rather
            // than wrapping to a huge limit.
            info.buyLimit = (uint)Math.Max(0, table.getInt(i, "buy_limit"));
            info.reBuy = table.getInt(i, "re_buy") == 1;
            // A repeated ID overwrites the earlier row in m_kinds and m_buyIds, so the last row
            // wins.
            m_kinds[info.kindId] = info;
            m_buyIds[info.kindId] = table.get(i, "buy_id");
            if (table.getInt(i, "server") == 1)
            {
                m_serverKinds.Add(info.kindId);
            }
            float salePrice = table.getFloat(i, "sale_price");
            // Example: price 30 with sale_price 24 gives SalePercent 0.8. A zero or missing
            // sale_price (MISSING reads as -1) gives no store entry.
            if (salePrice > 0 && info.goodPrice > 0)
            {
                HStoreData store = new HStoreData();
                store.KindID = info.kindId;
                store.KindName = table.get(i, "name");
                store.Price = info.goodPrice;
                store.SalePrice = salePrice;
                store.SalePercent = salePrice / info.goodPrice;
                store.GoodTag = table.getInt(i, "tag");
                m_storeData[info.kindId] = store;
            }
        }
    }

    /// <summary>发放内容 "类型:id:数量|类型:id:数量"（类型为 GameDefine.EN_ObjectType）</summary>
    static List<GameDefine.ObjectInfo> ParseObjects(string text)
    {
        List<GameDefine.ObjectInfo> list = new List<GameDefine.ObjectInfo>();
        // A missing objects column reads as MISSING and yields an empty list.
        if (string.IsNullOrEmpty(text) || text == CSVReader.MISSING)
        {
            return list;
        }
        foreach (string one in text.Split('|'))
        {
            // Each entry needs three integer fields; for example 3:101:5 gives type 3, id 101 and
            // count 5. Fewer parts or non-numeric text throw.
            string[] parts = one.Split(':');
            GameDefine.ObjectInfo obj = new GameDefine.ObjectInfo();
            obj.objectType = (GameDefine.EN_ObjectType)int.Parse(parts[0]);
            obj.objectId = int.Parse(parts[1]);
            obj.objectNum = int.Parse(parts[2]);
            list.Add(obj);
        }
        return list;
    }

    /// <summary>
    /// 表里的计费点（副本，调用方可以改价格而不动表）；表中没有的 id 得到一个空的、不可买（UnitNull，showType 0）的计费点。
    /// </summary>
    public KindsInfo GetKindsByIdNoServer(EN_KindType kindId)
    {
        LoadKinds();
        KindsInfo info;
        if (!m_kinds.TryGetValue(kindId, out info))
        {
            // Unknown ids get a fresh default entry that is not cached, with UnitNull and an empty
            // content list.
            info = new KindsInfo();
            info.kindId = kindId;
            return info;
        }
        return info.Clone();
    }

    /// <summary>收费用的计费点：商店有折扣的（goods 表 sale_price）按折后价收，与商店格子显示的一致</summary>
    public KindsInfo GetKindsById(EN_KindType kindId)
    {
        KindsInfo info = GetKindsByIdNoServer(kindId);
        HStoreData store = GetHStoreData(kindId);
        if (store != null)
        {
            // Example: goods price 30 with sale_price 24 is charged 24, and only the returned copy
            // changes, not the table.
            info.goodPrice = store.SalePrice;
        }
        return info;
    }

    /// <summary>计费代码（goods 表 buy_id，没填时用计费点 id）</summary>
    public string GetBuyIdBuKindId(EN_KindType kindId)
    {
        LoadKinds();
        string buyId;
        if (m_buyIds.TryGetValue(kindId, out buyId) && !string.IsNullOrEmpty(buyId) && buyId != CSVReader.MISSING)
        {
            return buyId;
        }
        // Example: e_BigDiamond with no buy_id gives "2".
        return ((int)kindId).ToString();
    }

    /// <summary>商店的折扣信息，没有折扣的计费点返回 null</summary>
    public HStoreData GetHStoreData(EN_KindType kindId)
    {
        LoadKinds();
        HStoreData data;
        m_storeData.TryGetValue(kindId, out data);
        return data;
    }

    /// <summary>换购计费点按对应礼包收费（龙枪/高斯/凤枪），其余就是自己</summary>
    public EN_KindType GetOppsiteID(EN_KindType kindId)
    {
        // Only the three exchange kinds are remapped, and any other id, including unknown ones,
        // maps to itself.
        switch (kindId)
        {
            case EN_KindType.e_LQExchange:
                return EN_KindType.e_LQGift;
            case EN_KindType.e_GSExchange:
                return EN_KindType.e_GSGift;
            case EN_KindType.e_FQExchange:
                return EN_KindType.e_FQGift;
            default:
                return kindId;
        }
    }

    /// <summary>不可重复购买的计费点，买满限购次数（至少一次）即为已拥有</summary>
    public bool IsHavedByKindId(EN_KindType kindId)
    {
        // Uses GetKindsById, so an unknown id gets limit 0 and reBuy false, and it counts as owned
        // after one recorded purchase.
        KindsInfo info = GetKindsById(kindId);
        if (info.reBuy)
        {
            return false;
        }
        int count = SaveManager.Instance.LoadSGoodById((int)kindId).m_count;
        // Example: buy_limit 0 needs one recorded purchase to count as owned, while buy_limit 3
        // needs three.
        return count >= Math.Max(1, (int)info.buyLimit);
    }

    /// <summary>奖励里的武器 id</summary>
    public int[] GoodIsHaveWeapon(List<GameDefine.ObjectInfo> objects)
    {
        // Duplicates are kept, one per weapon entry.
        List<int> weapons = new List<int>();
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
            {
                weapons.Add(objects[i].objectId);
            }
        }
        return weapons.ToArray();
    }

    #region 人民币购买
    /// <summary>
    /// 人民币购买：EN_PAYMENT.SDK 由 NewPayManager 决定短信方式，超出短信限额（EXCEED）时拒绝；
    /// 其余向支付 SDK 下单，结果由 SdkManager 回调 PayResult 并发 SDKPAYHANDLE。
    /// </summary>
    public void ShopBuy(EN_KindType kindId, string posId, EN_PAYMENT payment)
    {
        KindsInfo info = GetKindsById(kindId);
        CurBuyKindType = kindId;
        if (payment == EN_PAYMENT.SDK)
        {
            // SDK is turned into a concrete method first, so the EXCEED check and the price switch
            // below see the real method.
            payment = NewPayManager.Instance.GetSdkName();
        }
        if (payment == EN_PAYMENT.EXCEED)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "已超出短信支付限额", false);
            return;
        }
        m_payment = payment;
        // Source and price are stored here because PayResult receives only the kind and the state.
        m_paySource = DataReportManager.instance.POP_PLACE;
        switch (payment)
        {
            case EN_PAYMENT.Alipay:
                // Alipay and Wechat use their own price columns. Every other method, including the
                // SMS ones, uses goodPrice, which may already be the sale price.
                m_payPrice = info.alipayPrice;
                break;
            case EN_PAYMENT.Wechat:
                m_payPrice = info.wechatPrice;
                break;
            default:
                m_payPrice = info.goodPrice;
                break;
        }
        // Pay gets the same buy id that PayResult later reports, both taken from GetBuyIdBuKindId.
        SdkManager.GetInstance().Pay(kindId, GetBuyIdBuKindId(kindId), posId, m_payPrice, payment);
    }

    /// <summary>
    /// 支付 SDK 的结果。成功：记充值金额、次数（短信另记短信次数），上报，发放（服务器计费点除外），
    /// 再完成钻石不足时记下的购买。失败/取消：只上报取消。
    /// </summary>
    public void PayResult(EN_KindType kindId, EN_PAYSTATE state)
    {
        // Failure or cancel only reports a close, and any parked diamond purchase stays parked for
        // a later success.
        if (state != EN_PAYSTATE.PAY_SUCCESS)
        {
            DataReportManager.instance.DataEyeForClose(kindId, (int)m_paySource);
            return;
        }
        // Makes sure m_serverKinds exists even if no table lookup happened before this result.
        LoadKinds();
        SaveManager.Instance.SaveCostMoney(m_payPrice);
        SaveManager.Instance.SavePayTime();
        // 理财活动按充值金额开放(WealthChange/GrowUpActivity 读 m_rmb)
        MoneyActivityChange.m_rmb += (int)m_payPrice;
        MoneyActivitySave.SaveActivityRmb();
        // Only the two SMS methods raise the saved SMS payment count.
        if (m_payment == EN_PAYMENT.SMS_ADD || m_payment == EN_PAYMENT.SMS_MINUS)
        {
            ObscuredPrefs.SetInt("newpay_paycount", ObscuredPrefs.GetInt("newpay_paycount", 0) + 1);
        }
        DataReportManager.instance.PaySdk(GetBuyIdBuKindId(kindId), m_payPrice.ToString(), "success", "0", m_payment.ToString());
        // Because server kinds skip AddObject, they also skip the buy count and the
        // PLAYERDATACHANGE event here.
        if (!m_serverKinds.Contains(kindId))
        {
            AddObject(kindId, m_paySource);
        }
        DataReportManager.instance.DataEyeForBuy(kindId, (int)m_paySource);
        // The parked diamond purchase is tried after the real-money goods are granted, so diamonds
        // bought just now can pay for it.
        if (m_returnInfo != null)
        {
            FinishReturnBuy();
        }
    }
    #endregion

    #region 钻石/金币购买
    /// <summary>钻石或金币购买：扣款成功才发放；不够时打开补足的礼包（钻石按差价档位，金币为金币礼包）</summary>
    public void ShopBuy(EN_KindType kindId, GameDefine.EN_UnitType unit, float price, DataReportManager.EN_ITEMSOURCE source)
    {
        PlayerDataManager player = PlayerDataManager.GetInstance();
        // CurBuyKindType is set even when the purchase then fails for lack of currency.
        CurBuyKindType = kindId;
        switch (unit)
        {
            case GameDefine.EN_UnitType.UnitDiamond:
                // The diamond price is truncated to int. On failure nothing is granted and the
                // diamond gift sized by price is opened.
                if (!player.DiamondsChange(-(int)price))
                {
                    PresentModel.m_isDeficiency = true;
                    PopUiManager.GetInstance().ShowDiamondGift(price);
                    return;
                }
                DataReportManager.instance.useDiamond(kindId, (int)price, player.Diamonds);
                break;
            case GameDefine.EN_UnitType.UnitGold:
                // Gold is checked against the float price but deducted as a truncated int, so 99.9
                // checks 99.9 and deducts 99.
                if (player.GoldMoney < price)
                {
                    PresentModel.m_isDeficiency = true;
                    PopUiManager.GetInstance().ShowGoldGift();
                    return;
                }
                player.MoneyChange(-(int)price);
                break;
            // Any other unit grants nothing and reports nothing.
            default:
                return;
        }
        AddObject(kindId, source);
        DataReportManager.instance.DataEyeForBuy(kindId, (int)source);
    }

    /// <summary>记下钻石不足的购买：下一次人民币购买成功后用钻石买下它并回调 action</summary>
    public void ReturnSuccessBuy(ref KindsInfo goods, DataReportManager.EN_ITEMSOURCE from, Action action)
    {
        // Only the reference is stored, so later changes to the caller's object show up when the
        // purchase completes.
        m_returnInfo = goods;
        m_returnFrom = from;
        m_returnAction = action;
    }

    public void ClearReturnBuy()
    {
        // m_returnFrom is left as it is until the next ReturnSuccessBuy overwrites it.
        m_returnInfo = null;
        m_returnAction = null;
    }

    void FinishReturnBuy()
    {
        KindsInfo info = m_returnInfo;
        Action action = m_returnAction;
        // Cleared before spending, so the purchase is tried only once; if diamonds are still short
        // it is dropped without a popup.
        ClearReturnBuy();
        PlayerDataManager player = PlayerDataManager.GetInstance();
        // Only diamond-priced entries can complete this way, and all others are dropped.
        if (info.goodUnit != GameDefine.EN_UnitType.UnitDiamond || !player.DiamondsChange(-(int)info.goodPrice))
        {
            return;
        }
        DataReportManager.instance.useDiamond(info.kindId, (int)info.goodPrice, player.Diamonds);
        // AddItem, not AddObject: the contents are granted, but no buy count, reborn flag or
        // PLAYERDATACHANGE event follows.
        AddItem(info, m_returnFrom);
        if (action != null)
        {
            action();
        }
    }
    #endregion

    #region 发放
    /// <summary>发放计费点的内容并记一次购买，再通知界面刷新（已拥有、限购）；复活类计费点让复活框复活（首次便宜复活只给一次）</summary>
    public void AddObject(EN_KindType kindId, DataReportManager.EN_ITEMSOURCE source)
    {
        // The granted contents always come from the table through GetKindsById, not from any copy
        // a caller changed.
        AddItem(GetKindsById(kindId), source);
        // The count goes up by one per call, and IsHavedByKindId reads it back.
        SaveManager.Instance.RecodeBuyCount(SaveManager.Instance.LoadSGoodById((int)kindId), 1);
        switch (kindId)
        {
            case EN_KindType.e_CheapReborn:
                // Saves the fact that the cheap revive was bought.
                PlayerPrefs.SetInt("GameFirstReBorn", 1);
                PopUiManager.GetInstance().m_isReborn = true;
                break;
            case EN_KindType.e_ReBornPre:
            case EN_KindType.e_PVPReborn:
                PopUiManager.GetInstance().m_isReborn = true;
                break;
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>发放 info 的内容</summary>
    public void AddItem(KindsInfo info, DataReportManager.EN_ITEMSOURCE source)
    {
        for (int i = 0; i < info.objList.Count; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(info.objList[i], (int)source);
        }
    }

    /// <summary>漏单补给：上次付了钱、没向服务器确认的订单重新同步并发放</summary>
    public void SupplyProccess()
    {
        // The callback is empty because completion needs no extra work here.
        NetUtil.Instance.UploadRMBPay(() => { }, DataReportManager.EN_ITEMSOURCE.ITEM_SUPPLY);
    }
    #endregion
}
