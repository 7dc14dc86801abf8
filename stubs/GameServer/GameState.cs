// Stand-in for the game's servers: what they hold in memory and how each command the client
// sends is answered (status 0 unless a rule the client's code implies refuses the request).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Network;
using pvp;

namespace GameServer
{
    /// <summary>
    /// Serves as an in-memory server for one client. Handle decodes each command's request with
    /// PackCodec, reads or updates dictionaries keyed by uid, battle id or item id, and returns a
    /// reply object, or null for an unknown command. Player(uid) validates a uid and makes it
    /// CurrentUid, re-ranking everyone, so requests without a uid act on the last player seen.
    /// Entering a level or taking revenge records a battle id. Settlement consumes that id once,
    /// applies the win or loss, and on a win stores the flops that SETTLE_FLOP then opens in order.
    /// Tables and fort text come from Resources at construction.
    /// </summary>
    public class GameState
    {
        public const int WIN_SCORE = 10;      // 进攻胜利加的积分
        public const int WIN_HONOR = 5;       // 进攻胜利加的荣誉
        public const int ROB_MAX = 5;         // 每日可掠夺次数
        public const int ROB_GOLD = 100;      // 进攻胜利从对方基地抢到的金币
        public const int ROB_HONOR = 2;       // 进攻胜利从对方基地抢到的荣誉
        public const int COMPOUND_NUM = 10;   // 合成一把武器所需碎片数
        public const int FINANCIAL_COST = 100; // 金库每级升级花费（荣誉）= 等级 * 本值
        public const int RANK_REWARD_ID = 30;  // 排名奖励档（reward 表）= 本值 + 档位
        public const int DIAMOND_ID = 1, GOLD_ID = 2;   // 钻石、金币在 items 表中的 ID（翻牌显示其名称）

        public Dictionary<int, UserInfo> Players = new Dictionary<int, UserInfo>();
        public int NextUid = 10001;
        public int CurrentUid;                // 最近一次带 uid 请求的玩家（本服只服务一个客户端）
        public List<CommitStatisticsReq> Statistics = new List<CommitStatisticsReq>();
        public Dictionary<int, ClientInfo> ClientInfos = new Dictionary<int, ClientInfo>();
        public List<object> Orders = new List<object>();           // RMBSynPackgeReq / RMBPaySuccessReq
        public Dictionary<uint, uint> BuyNums = new Dictionary<uint, uint>();
        public List<object> Phones = new List<object>();           // UploadUserPhoneReq / CSUploadLuckRrawReq
        public Dictionary<string, int> Points = new Dictionary<string, int>();
        public Dictionary<int, List<Debris>> DebrisByUid = new Dictionary<int, List<Debris>>();
        public Dictionary<int, List<RobBaseInfo>> Robbers = new Dictionary<int, List<RobBaseInfo>>();
        public Dictionary<int, int[]> Battles = new Dictionary<int, int[]>();   // battle_id -> {attack uid, defend uid}
        public Dictionary<int, RobInfo> BattleRobs = new Dictionary<int, RobInfo>();   // 抢夺碎片战斗的目标碎片
        public Dictionary<int, List<Flop>> BattleFlops = new Dictionary<int, List<Flop>>(); // 胜利后的翻牌
        public CSVReader DebrisTable;          // 碎片表（Resources/GunDebris.csv）
        public CSVReader GoodsTable;           // 计费点表（Resources/goods.csv）：荣誉购买的价格、限购
        public int NextBattleId = 1;
        public List<EnterBattleReq> BattleStarts = new List<EnterBattleReq>();
        public List<GoodsInfo> ServerGoods = new List<GoodsInfo>();
        public Dictionary<int, BaseInfo> Bases = new Dictionary<int, BaseInfo>();   // 各玩家的基地
        public CSVReader EnergyTable;          // 能量石表（Resources/PVP_energy_promote.csv）：各级的升级花费档、最高级
        public CSVReader FactorTable;          // 难度系数表（Resources/PVP_factor.csv）：按防守方战力分档
        public Dictionary<int, long> RankRewardDays = new Dictionary<int, long>();  // 玩家最近一次领取排名奖励的那天
        public string HeldName = "基地守卫";   // 服务器上只有一名玩家时，由服务器持有的对手
        public Dictionary<int, int> FinancialLevels = new Dictionary<int, int>();   // 各玩家的金库等级
        public List<CSGetActiveControlRes.ActiveControlInfo> ActiveControls = new List<CSGetActiveControlRes.ActiveControlInfo>();
        public Dictionary<int, int> ActiveRankScores = new Dictionary<int, int>();
        public Dictionary<int, List<RankInfo>> ActiveRankOthers = new Dictionary<int, List<RankInfo>>();   // 活动排行里其他玩家的名字和分数
        public Dictionary<int, int> ActiveFightNums = new Dictionary<int, int>();
        public int NewestActiveId = 1;
        public CollectActiveInfo Collect;
        public TurntableActiveInfo Turntable;
        public Dictionary<int, TurntableActiveInfo> ActTimes = new Dictionary<int, TurntableActiveInfo>();   // 其他渠道活动（3 猫狗、4 视频抽卡、5 玄武）的时间表：状态、起止、规则
        public string RankName = "PVP排行榜";
        public string FortLevel = string.Empty, FortLevelAll = string.Empty, FortMode = string.Empty;
        public string ActConfig;
        private Random m_random = new Random(1);

        public GameState()
        {
            int now = (int)Server.UnixNow();
            Collect = new CollectActiveInfo { state = 1, start_time_stamp = now - 86400, end_time_stamp = now + 7 * 86400, rule = "收集活动", collect_goods_id = (int)GameDefine.itemIDs.E_LuckBag };
            Collect.all_goods_id.Add((int)GameDefine.itemIDs.E_LuckBag);
            for (int i = 1; i <= 3; i++)
            {
                CollectRewardInfo tier = new CollectRewardInfo { reward_level = i, surplus_award_people = 100, consume_collect_num = 10 * i, reward_descripe = "奖励" + i, reward_descripe2 = "x" + (100 * i), unlocal_descripe = string.Empty, pic_id = string.Empty, is_unlocked = true };
                tier.rewards.Add(new GoodsInfo { type = (int)GameDefine.EN_ObjectType.ObjectDiamond, id = DIAMOND_ID, num = 100 * i });
                Collect.reward_info.Add(tier);
            }
            Turntable = new TurntableActiveInfo { state = 1, start_time_stamp = now - 86400, end_time_stamp = now + 7 * 86400, rule = "转盘活动" };
            for (int i = 1; i <= 8; i++)
            {
                Turntable.jockpots.Add(new JackpotGoodsInfo { grid_id = i, goods_type = (int)(i % 2 == 0 ? GameDefine.EN_ObjectType.ObjectDiamond : GameDefine.EN_ObjectType.ObjectGold), goods_id = i % 2 == 0 ? DIAMOND_ID : GOLD_ID, goods_num = 10 * i, goods_name = (i % 2 == 0 ? "钻石x" : "金币x") + (10 * i), pic_id = string.Empty });
            }
            foreach (int type in new[] { (int)GameDefine.PHONE_CHANNEL.P_CatDog, (int)GameDefine.PHONE_CHANNEL.P_AdDraw, (int)GameDefine.PHONE_CHANNEL.P_XuanWu })
            {
                ActTimes[type] = new TurntableActiveInfo { state = 1, start_time_stamp = now - 86400, end_time_stamp = now + 7 * 86400, rule = "活动" + type };
            }
            // 限时活动总控：金币、钻石两轮排行（类型 3、4）本周进行中
            foreach (int type in new[] { (int)PopGiftManager.ActiveType.EnmActiveTypeGold, (int)PopGiftManager.ActiveType.EnmActiveTypeDiamonds })
            {
                ActiveControls.Add(new CSGetActiveControlRes.ActiveControlInfo { active_type = type, active_id = type * 10 + 1, state = 1, start_timestamp = now - 86400, end_timestamp = now + 7 * 86400, reward_start_timestamp = now - 86400, reward_end_timestamp = now + 7 * 86400 });
            }
            ActConfig = ReadResource("act") ?? "{}";
            FortLevel = ReadResource("server/fort_level") ?? string.Empty;
            FortLevelAll = ReadResource("server/fort_level_all") ?? string.Empty;
            FortMode = ReadResource("server/fort_mode") ?? string.Empty;
            DebrisTable = new CSVReader("GunDebris", ReadResource("GunDebris"));
            GoodsTable = new CSVReader("goods", ReadResource("goods"));
            EnergyTable = new CSVReader("PVP_energy_promote", ReadResource("PVP_energy_promote"));
            FactorTable = new CSVReader("PVP_factor", ReadResource("PVP_factor"));
        }

        // 玩家的基地：新玩家两块1级能量石（进攻、防守）
        public BaseInfo BaseOf(int uid)
        {
            BaseInfo b;
            if (!Bases.TryGetValue(uid, out b))
            {
                b = new BaseInfo();
                b.stone_list.Add(new StoneInfo { level = 1 });
                b.stone_list.Add(new StoneInfo { level = 1 });
                b.stone_cost_list.AddRange(new[] { 2, 4, 6 });   // 按 PVP_energy_promote 的 cost_id（从1起）取基石数
                Bases[uid] = b;
            }
            return b;
        }

        // 玩家的金库等级：新玩家1级
        public int FinancialOf(int uid)
        {
            int level;
            return FinancialLevels.TryGetValue(uid, out level) ? level : 1;
        }

        private static string ReadResource(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : File.ReadAllText(file);
        }

        public UserInfo AddPlayer(int uid, string name)
        {
            UserInfo p = new UserInfo { uid = uid, name = name ?? string.Empty };   // rob_max：今日已用掠夺次数
            Players[uid] = p;
            return p;
        }

        public void SetName(int uid, string name)
        {
            UserInfo p;
            if (Players.TryGetValue(uid, out p))
            {
                p.name = name;
            }
        }

        /// <summary>Players by score, highest first; rank is zero-based.</summary>
        public List<UserInfo> Ranking()
        {
            List<UserInfo> list = Players.Values.OrderByDescending(p => p.score).ThenBy(p => p.uid).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                list[i].rank = i;
            }
            return list;
        }

        private UserInfo Player(int uid)
        {
            UserInfo p;
            if (uid != 0 && Players.TryGetValue(uid, out p))
            {
                CurrentUid = uid;
                Ranking();
                return p;
            }
            return null;
        }

        private static T Req<T>(byte[] content)
        {
            return PackCodec.Deserialize<T>(content);
        }

        private static string Pack(string text)
        {
            return Convert.ToBase64String(Ionic.Zlib.ZlibStream.CompressBuffer(System.Text.Encoding.UTF8.GetBytes(text)));
        }

        /// <summary>Answers one command; null for a command the servers do not know (HTTP 404).</summary>
        public object Handle(uint cmd, byte[] content)
        {
            switch (cmd)
            {
                case (uint)Cmd.E_GET_UID:
                    {
                        UserInfo p = AddPlayer(NextUid++, string.Empty);
                        CurrentUid = p.uid;
                        return new GetUidRes { uid = p.uid };
                    }
                case Cmds.UPDATE_NAME:
                    {
                        UpdateNameReq req = Req<UpdateNameReq>(content);
                        UserInfo p = Player(req.uid);
                        if (p == null) return new UpdateNameRes { status = (int)Status.E_NOT_REGISTER };
                        p.name = req.name;
                        return new UpdateNameRes();
                    }
                case Cmds.QUERY_BASE_INFO:
                    return new QueryBaseInfoRes { base_info = BaseOf(CurrentUid) };
                case Cmds.UPGRADE_STONE:
                    {
                        // 行ID：进攻石为等级，防守石为 100+等级；表中没有下一级即满级；所带基石不足本级花费时拒绝
                        UpgradeStoneReq req = Req<UpgradeStoneReq>(content);
                        BaseInfo b = BaseOf(req.uid);
                        if (Player(req.uid) == null || req.stone_index < 0 || req.stone_index >= b.stone_list.Count) return new UpgradeStoneRes { status = (int)Status.NET_ERROR };
                        int level = b.stone_list[req.stone_index].level, row = req.stone_index * 100;
                        int costId = EnergyTable.getIntById((row + level).ToString(), "cost_id");
                        if (costId < 1 || costId > b.stone_cost_list.Count || !EnergyTable.Datadic.ContainsKey((row + level + 1).ToString())
                            || req.stone_num < b.stone_cost_list[costId - 1]) return new UpgradeStoneRes { status = (int)Status.NET_ERROR, base_info = b };
                        b.stone_list[req.stone_index].level++;
                        return new UpgradeStoneRes { base_info = b };
                    }
                case Cmds.UPGRADE_FINANCIAL:
                    {
                        UserInfo p = Player(Req<UpgradeFinancialReq>(content).uid);
                        if (p == null) return new UpgradeFinancialRes { status = (int)Status.E_NOT_REGISTER };
                        int level = FinancialOf(p.uid), cost = level * FINANCIAL_COST;
                        if (p.honor < cost) return new UpgradeFinancialRes { status = (int)Status.HONOR_NOT_ENOUGH, financial_level = level, levelup_cost = cost, player = p };
                        p.honor -= cost;
                        FinancialLevels[p.uid] = ++level;
                        return new UpgradeFinancialRes { financial_level = level, levelup_cost = level * FINANCIAL_COST, player = p };
                    }
                case CSProto.CMD_COMMIT_STATISTICS:
                    {
                        CommitStatisticsReq req = Req<CommitStatisticsReq>(content);
                        Statistics.Add(req);
                        if (CurrentUid != 0 && req.clientinfo != null) ClientInfos[CurrentUid] = req.clientinfo;
                        return new CommitStatisticsRes();
                    }
                case CSProto.CMD_RMB_SYNPACKGE:
                    {
                        RMBSynPackgeReq req = Req<RMBSynPackgeReq>(content);
                        Orders.Add(req);
                        return new RMBSynPackgeRes { packge_info = Bought(req.packge_info, req.packge_info.cur_buy_num) };
                    }
                case Cmds.RMB_TRY_BUY:
                    {
                        RMBTryBuyPackgeReq req = Req<RMBTryBuyPackgeReq>(content);
                        return new RMBTryBuyPackgeRes { cur_buy_num = (int)BuyNum(req.packge_info.packge_ID) };
                    }
                case CommandSets.CS_RMB_PAY_SUCCESS_REQ:
                    {
                        RMBPaySuccessReq req = Req<RMBPaySuccessReq>(content);
                        Orders.Add(req);
                        return new RMBPaySuccessRes { packge_info = Bought(req.packge_info, BuyNum(req.packge_info.packge_ID)) };
                    }
                case Cmds.CURRENCY_BUY:
                    {
                        // 荣誉购买：按 goods 表价格扣荣誉；荣誉不足 3，买满限购 2
                        GameCurrencyBuyPackgeReq req = Req<GameCurrencyBuyPackgeReq>(content);
                        UserInfo p = Player(CurrentUid);
                        if (p == null) return new GameCurrencyBuyPackgeRes { status = (int)Status.E_NOT_REGISTER };
                        string id = req.packge_info.packge_ID.ToString();
                        float cost = GoodsTable.getFloatById(id, "price") * Math.Max(req.packge_info.packge_num, 1);
                        int limit = GoodsTable.getIntById(id, "buy_limit");
                        if (limit > 0 && BuyNum(req.packge_info.packge_ID) >= limit) return new GameCurrencyBuyPackgeRes { status = (int)Status.BUY_MORE_TANGO, remained_money = p.honor };
                        if (p.honor < cost) return new GameCurrencyBuyPackgeRes { status = (int)Status.HONOR_NOT_ENOUGH, remained_money = p.honor };
                        p.honor -= cost;
                        return new GameCurrencyBuyPackgeRes { goods_info = Bought(req.packge_info, BuyNum(req.packge_info.packge_ID)), remained_money = p.honor };
                    }
                case CSProto.CMD_GET_PLAYERSTATE:
                    {
                        GetPlayerStateReq req = Req<GetPlayerStateReq>(content);
                        UserInfo p = Player(req.uid);
                        if (p == null) return new GetPlayerStateRes { status = (int)Status.E_NOT_REGISTER };
                        p.attack = req.attack;
                        p.defend = req.defend;
                        p.power = req.attack + req.defend;   // 战力 = 武器战力 + 防御战力
                        return new GetPlayerStateRes { player = p };
                    }
                case Cmds.ENTER_LEVEL:
                    {
                        EnterLevelReq req = Req<EnterLevelReq>(content);
                        UserInfo p = Player(req.player.uid);
                        if (p == null) return new EnterLevelRes { status = (int)Status.E_NOT_REGISTER };
                        UserInfo d = Players.Values.Where(x => x.uid != p.uid).OrderByDescending(x => x.score).FirstOrDefault() ?? Held(p, req.clientinfo);
                        if (req.battle_type == (int)PVP_BATTLETYPE.BATTLETYPE_ROB && (p.rob_max >= ROB_MAX || req.robinfo == null || req.robinfo.id == 0))
                            return new EnterLevelRes { status = (int)Status.NET_ERROR };
                        EnterLevelRes res = new EnterLevelRes { attack = p, defend = d, fortinfo = Fort(), level_config = LevelConfig(d.power) };
                        res.battle_id = NewBattle(p.uid, d.uid);
                        if (req.battle_type == (int)PVP_BATTLETYPE.BATTLETYPE_ROB)
                        {
                            p.rob_max++;
                            BattleRobs[res.battle_id] = req.robinfo;
                        }
                        res.clientinfo = ClientInfoOf(d.uid);
                        return res;
                    }
                case Cmds.TAKE_REVENGE:
                    {
                        TakeRevengeReq req = Req<TakeRevengeReq>(content);
                        UserInfo p = Player(req.attack.uid);
                        UserInfo d;
                        if (p == null || !Players.TryGetValue(req.defend.uid, out d)) return new TakeRevengeRes { status = (int)Status.NET_ERROR };
                        TakeRevengeRes res = new TakeRevengeRes { attack = p, defend = d, fortinfo = Fort(), level_config = LevelConfig(d.power) };
                        res.battle_id = NewBattle(p.uid, d.uid);
                        res.clientinfo = ClientInfoOf(d.uid);
                        return res;
                    }
                case PVPProtoId.ENTER_BATTLE_REQ:
                    BattleStarts.Add(Req<EnterBattleReq>(content));
                    return new CommitStatisticsRes();
                case p3_SERVICE_CMD.P3_CMD_BATTLE_SETTLEMENT:
                    return Settle(Req<LevelSettlementReq>(content));
                case SessionIdDefine.QueryPackgeBuyNum:
                    {
                        QueryPackgeBuyNumReq req = Req<QueryPackgeBuyNumReq>(content);
                        QueryPackgeBuyNumRes res = new QueryPackgeBuyNumRes();
                        foreach (KeyValuePair<uint, uint> kv in BuyNums)
                        {
                            if (req.packge_id == 0 || req.packge_id == kv.Key)
                                res.packge_info_list.Add(new PackgeInfo { packge_ID = kv.Key, cur_buy_num = kv.Value });
                        }
                        // 问单个礼包而从未买过：次数 0
                        if (req.packge_id != 0 && res.packge_info_list.Count == 0)
                            res.packge_info_list.Add(new PackgeInfo { packge_ID = (uint)req.packge_id, cur_buy_num = 0 });
                        return res;
                    }
                case Cmds.RANK_REWARD:
                    {
                        // 奖励按当天（UTC 0 点）结算；名次 1..3 各有一档荣誉，其余同第 4 档（reward 表 ID 31..34）
                        UserInfo p = Player(CurrentUid);
                        int rank = p == null ? 0 : p.rank + 1;
                        return new RankRewardRes { player_ranking = rank, reward_list = (RANK_REWARD_ID + Math.Min(Math.Max(rank, 1), 4)).ToString(), reward_timestamp = (int)Today() };
                    }
                case p3_SERVICE_CMD.P3_CMD_ADD_SERVER_GOODS:
                    {
                        // 领取当天的排名奖励（荣誉）：记到玩家账上，客户端随后同步荣誉；每人每天一次，再领拒绝
                        UserInfo p = Player(CurrentUid);
                        long day;
                        if (p == null || RankRewardDays.TryGetValue(p.uid, out day) && day == Today()) return new AddServerGoodsRes { status = (int)Status.BUY_MORE_TANGO };
                        RankRewardDays[p.uid] = Today();
                        List<GoodsInfo> goods = Req<AddServerGoodsReq>(content).add_goods_list;
                        ServerGoods.AddRange(goods);
                        p.honor += goods.Where(g => g.type == (int)GameDefine.EN_ObjectType.ObjectHonor).Sum(g => g.num);
                        return new AddServerGoodsRes();
                    }
                case SessionIdDefine.GetGunDebris:
                    {
                        GetGunDebrisRes res = new GetGunDebrisRes();
                        res.debris.AddRange(DebrisOf(Req<GetGunDebrisReq>(content).uid));
                        return res;
                    }
                case Cmds.USE_DEBRIS:
                    {
                        // use_type 1 合成：扣 compound_num 个碎片，应答 id 为合成出的武器；2 出售：扣 num 个，按 price 加荣誉
                        UseDebrisReq req = Req<UseDebrisReq>(content);
                        UserInfo p = Player(req.uid);
                        Debris d = DebrisOf(req.uid).FirstOrDefault(x => x.id == req.debris_id);
                        int num = req.use_type == 1 ? (d == null ? 0 : d.compound_num) : req.num;
                        if (p == null || d == null || num <= 0 || d.num < num) return new UseDebrisRes { status = (int)Status.NET_ERROR, id = req.debris_id };
                        d.num -= num;
                        if (req.use_type == 1)
                            return new UseDebrisRes { id = DebrisTable.getIntById(d.id.ToString(), "compound_id") };
                        p.honor += DebrisTable.getFloatById(d.id.ToString(), "price") * num;
                        return new UseDebrisRes { id = d.id };
                    }
                case Cmds.SETTLE_FLOP:
                    {
                        // 按已翻张数翻下一张（open_all 时翻完剩余）；荣誉不足时不翻，照常应答，由客户端走购买推荐
                        SettleFlopReq req = Req<SettleFlopReq>(content);
                        UserInfo p = Player(req.player.uid);
                        List<Flop> flops;
                        if (p == null || !BattleFlops.TryGetValue(req.battle_id, out flops) || req.flops.Count == 0) return new SettleFlopRes { status = (int)Status.NET_ERROR };
                        int k = flops.Count(f => f.open == 1);
                        if (k >= flops.Count) return new SettleFlopRes { status = (int)Status.NET_ERROR };
                        bool all = req.flops[0].open_all == 1;
                        int cost = all ? flops[k].cost_all : flops[k].cost;
                        SettleFlopRes res = new SettleFlopRes { player = p };
                        if (p.honor >= cost)
                        {
                            p.honor -= cost;
                            for (int i = k; i < (all ? flops.Count : k + 1); i++)
                            {
                                flops[i].open = 1;
                                if (DebrisTable.Datadic.ContainsKey(flops[i].id.ToString())) AddDebris(p.uid, flops[i].id, flops[i].num);
                            }
                        }
                        res.flops.AddRange(flops);
                        return res;
                    }
                case Cmds.COLLECT_EXCHANGE:
                    {
                        CollectExchangeReq req = Req<CollectExchangeReq>(content);
                        CollectRewardInfo tier = Collect.reward_info.FirstOrDefault(t => t.reward_level == req.reward_level);
                        if (tier == null || tier.surplus_award_people <= 0 || req.cur_collect_num < tier.consume_collect_num)
                            return new CollectExchangeRes { status = (int)Status.NET_ERROR };
                        tier.surplus_award_people--;
                        return new CollectExchangeRes();
                    }
                case Cmds.UPLOAD_PHONE:
                    Phones.Add(Req<UploadUserPhoneReq>(content));
                    return new UploadUserPhoneRes();
                case Cmds.GET_ROB_LIST:
                    {
                        GetRobListReq req = Req<GetRobListReq>(content);
                        Player(req.uid);
                        GetRobListRes res = new GetRobListRes();
                        res.roblist.AddRange(Players.Values.Where(x => x.uid != req.uid).OrderByDescending(x => x.score).Take(5));
                        return res;
                    }
                case Cmds.GET_ROBBERS:
                    {
                        GetRobbersReq req = Req<GetRobbersReq>(content);
                        GetRobbersRes res = new GetRobbersRes();
                        List<RobBaseInfo> list;
                        if (Robbers.TryGetValue(req.uid, out list))
                        {
                            // 未查看的记录（robstate 0）只提示一次
                            res.robbers.AddRange(list.Select(r => new RobBaseInfo { gold = r.gold, diamond = r.diamond, honor = r.honor, robstate = r.robstate }));
                            list.ForEach(r => r.robstate = 1);
                        }
                        return res;
                    }
                case Cmds.QUERY_FINANCIAL:
                    {
                        int level = FinancialOf(CurrentUid);
                        return new QueryFinancialRes { financial_level = level, levelup_cost = level * FINANCIAL_COST };
                    }
                case G2C_COMMAND.ACTIVE_CONTROL_SYNC:
                    {
                        CSGetActiveControlRes res = new CSGetActiveControlRes();
                        res.active_info_list.AddRange(ActiveControls);
                        return res;
                    }
                case G2C_COMMAND.ACTIVE_RANK_SYNC:
                    {
                        CSQueryRankReq req = Req<CSQueryRankReq>(content);
                        CSQueryRankRes res = new CSQueryRankRes();
                        int score;
                        List<RankInfo> ranks = new List<RankInfo>();
                        List<RankInfo> others;
                        if (ActiveRankOthers.TryGetValue(req.rank_id, out others))
                        {
                            ranks.AddRange(others.Select(o => new RankInfo { name = o.name, score = o.score }));
                        }
                        if (ActiveRankScores.TryGetValue(req.rank_id, out score))
                        {
                            RankInfo mine = new RankInfo { rank = 0, name = NameOf(CurrentUid), score = score };
                            ranks.Add(mine);
                            res.my_rank = mine;
                        }
                        // 名次从 1 起，按分数从高到低；应答第 start 到 end 名
                        ranks = ranks.OrderByDescending(r => r.score).ToList();
                        for (int i = 0; i < ranks.Count; i++)
                        {
                            ranks[i].rank = i + 1;
                        }
                        res.query_rank_list.AddRange(ranks.Where(r => r.rank >= req.start && r.rank <= req.end));
                        CSGetActiveControlRes.ActiveControlInfo act = ActiveControls.FirstOrDefault(a => a.active_id == req.rank_id);
                        if (req.is_detail && act != null)
                            res.rank_detail = new RankDetailInfo { rank_name = RankName, rule = string.Empty, reward_rule = string.Empty, start_timestamp = act.start_timestamp, end_timestamp = act.end_timestamp };
                        return res;
                    }
                case G2C_COMMAND.ACTIVE_UPLOAD_RANK:
                    {
                        CSUploadRankScoreReq req = Req<CSUploadRankScoreReq>(content);
                        int best;
                        ActiveRankScores.TryGetValue(req.rank_id, out best);
                        ActiveRankScores[req.rank_id] = Math.Max(best, req.total_score);
                        ActiveFightNums[req.rank_id] = req.total_fight_num;
                        return new CSUploadRankScoreRes { newest_rank = 0, newest_score = ActiveRankScores[req.rank_id] };
                    }
                case G2C_COMMAND.ACTIVE_REWARD:
                    return new CSGetRankRewardRes();
                case CSProto.CMD_COMMON_GET_ACTIVE_INFO:
                    {
                        GetActiveInfoReq req = Req<GetActiveInfoReq>(content);
                        GetActiveInfoRes res = new GetActiveInfoRes { newest_active_id = NewestActiveId };
                        if (req.active_type == (int)GameDefine.PHONE_CHANNEL.P_Collection) res.collect_info = Collect;
                        else if (req.active_type == (int)GameDefine.PHONE_CHANNEL.P_Turn) res.turntable_info = Turntable;
                        else if (ActTimes.ContainsKey(req.active_type)) res.turntable_info = ActTimes[req.active_type];
                        else res.status = (int)Status.NET_ERROR;
                        return res;
                    }
                case Cmds.LUCK_DRAW:
                    {
                        CSLuckDrawReq req = Req<CSLuckDrawReq>(content);
                        if (Turntable.state != 1 || req.active_id != NewestActiveId || Turntable.jockpots.Count == 0)
                            return new CSLuckRrawRes { status = (int)Status.NET_ERROR };
                        return new CSLuckRrawRes { jockpot = Turntable.jockpots[m_random.Next(Turntable.jockpots.Count)] };
                    }
                case Cmds.UPLOAD_LUCK_DRAW:
                    Phones.Add(Req<CSUploadLuckRrawReq>(content));
                    return new CSUploadLuckRrawRes();
                case Cmds.QUERY_POINTS:
                    {
                        CSQueryPointsReq req = Req<CSQueryPointsReq>(content);
                        int points;
                        Points.TryGetValue(req.machine_code + "/" + req.type, out points);
                        return new CSQueryPointsRes { Points = points };
                    }
                case CommandSets.CS_UPLOAD_POINT_REQ:
                    {
                        CSUploadPointsReq req = Req<CSUploadPointsReq>(content);
                        string key = req.machine_code + "/" + req.type;
                        int points;
                        Points.TryGetValue(key, out points);
                        Points[key] = Math.Max(points, req.Points);
                        Phones.Add(req);
                        return new CSQueryPointsRes { Points = Points[key] };
                    }
            }
            return null;
        }

        // 当天（UTC 0 点）的时间戳
        private static long Today()
        {
            long now = Server.UnixNow();
            return now - now % 86400;
        }

        private uint BuyNum(uint id)
        {
            uint n;
            BuyNums.TryGetValue(id, out n);
            return n;
        }

        // 记一次购买：本次之前的次数 + 礼包数
        private PackgeInfo Bought(PackgeInfo info, uint before)
        {
            BuyNums[info.packge_ID] = before + (uint)Math.Max(info.packge_num, 1);
            return new PackgeInfo { packge_ID = info.packge_ID, packge_num = info.packge_num, money_type = info.money_type, cur_buy_num = BuyNums[info.packge_ID] };
        }

        // 服务器上没有别的玩家时的对手：服务器持有的一名玩家，战力与武器同进攻方
        private UserInfo Held(UserInfo p, ClientInfo info)
        {
            UserInfo d = AddPlayer(NextUid++, HeldName);
            d.attack = p.attack;
            d.defend = p.defend;
            d.power = p.power;
            if (info != null) ClientInfos[d.uid] = info;
            return d;
        }

        private int NewBattle(int attack, int defend)
        {
            int id = NextBattleId++;
            Battles[id] = new[] { attack, defend };
            return id;
        }

        private FortInfo Fort()
        {
            return new FortInfo { fort_num = 1, fort_level = Pack(FortLevel), fort_level_all = Pack(FortLevelAll), fort_mode = Pack(FortMode) };
        }

        // 防守方的难度系数（level_config，base64 的 PVP_factor）：战力低于某档 player_ce 取该档，高于末档取末档
        private string LevelConfig(float power)
        {
            int row = 0;
            while (row + 1 < FactorTable.num() && power >= FactorTable.getInt(row, "player_ce")) row++;
            dataconfig.PVP_factor factor = new dataconfig.PVP_factor();
            foreach (System.Reflection.FieldInfo f in typeof(dataconfig.PVP_factor).GetFields()) f.SetValue(factor, FactorTable.getFloat(row, f.Name));
            return Convert.ToBase64String(PackCodec.Serialize(factor));
        }

        private ClientInfo ClientInfoOf(int uid)
        {
            ClientInfo info;
            return ClientInfos.TryGetValue(uid, out info) ? info : new ClientInfo();
        }

        private List<Debris> DebrisOf(int uid)
        {
            List<Debris> list;
            if (!DebrisByUid.TryGetValue(uid, out list))
            {
                list = new List<Debris>();
                DebrisByUid[uid] = list;
            }
            return list;
        }

        private void AddDebris(int uid, int id, int num)
        {
            Debris d = DebrisOf(uid).FirstOrDefault(x => x.id == id);
            if (d == null)
            {
                d = new Debris { id = id, compound_num = COMPOUND_NUM };
                DebrisOf(uid).Add(d);
            }
            d.num += num;
        }

        // 五张牌：第一张免费，之后逐张加价；cost_all 为翻开当前及其后全部的价格
        private static List<Flop> NewFlops()
        {
            Flop[] flops =
            {
                new Flop { id = (int)GameDefine.itemIDs.E_PvpCure, num = 1, type = (int)GameDefine.EN_ObjectType.ObjectItem, worth = 3, cost = 0 },
                new Flop { id = GOLD_ID, num = 500, type = (int)GameDefine.EN_ObjectType.ObjectGold, worth = 2, cost = 5 },
                new Flop { id = BaseEnergyData.STONE_ITEM_ID, num = 1, type = (int)GameDefine.EN_ObjectType.ObjectItem, save = 1, worth = 2, cost = 10 },
                new Flop { id = 8101, num = 1, type = (int)GameDefine.EN_ObjectType.ObjectItem, save = 1, worth = 1, cost = 15 },
                new Flop { id = DIAMOND_ID, num = 10, type = (int)GameDefine.EN_ObjectType.ObjectDiamond, worth = 1, cost = 20 },
            };
            for (int i = flops.Length - 1; i >= 0; i--)
            {
                flops[i].cost_all = flops[i].cost + (i + 1 < flops.Length ? flops[i + 1].cost_all : 0);
            }
            return new List<Flop>(flops);
        }

        private string NameOf(int uid)
        {
            UserInfo p;
            return Players.TryGetValue(uid, out p) ? p.name : string.Empty;
        }

        private LevelSettlementRes Settle(LevelSettlementReq req)
        {
            int[] battle;
            if (!Battles.TryGetValue(req.battle_id, out battle)) return new LevelSettlementRes { status = (int)Status.NET_ERROR };
            Battles.Remove(req.battle_id);
            UserInfo a = Player(battle[0]);
            UserInfo d = Players[battle[1]];
            LevelSettlementRes res = new LevelSettlementRes { player = a };
            RobInfo rob;
            BattleRobs.TryGetValue(req.battle_id, out rob);
            BattleRobs.Remove(req.battle_id);
            if (req.battle_result == 1)
            {
                a.win++;
                a.score += WIN_SCORE;
                a.honor += WIN_HONOR;
                res.level_grade = (int)GameDefine.PVP_Resultrating.S;
                if (rob != null)
                {
                    // 抢夺战：得到所抢的碎片
                    AddDebris(a.uid, rob.id, rob.num);
                    res.robinfo = rob;
                }
                else if (d != a)
                {
                    // 普通对战：抢对方基地的金币与荣誉，对方记一条被抢记录
                    RobBaseInfo robbed = new RobBaseInfo { gold = ROB_GOLD, honor = ROB_HONOR };
                    a.honor += ROB_HONOR;
                    res.robbaseinfo = robbed;
                    List<RobBaseInfo> list;
                    if (!Robbers.TryGetValue(d.uid, out list)) Robbers[d.uid] = list = new List<RobBaseInfo>();
                    list.Add(new RobBaseInfo { gold = ROB_GOLD, honor = ROB_HONOR });
                }
                if (d != a) d.defend_failed++;
                res.flops.AddRange(NewFlops());
                res.cost = res.flops[0].cost_all;
                BattleFlops[req.battle_id] = res.flops;
            }
            else
            {
                a.failed++;
                if (d != a) d.defend_win++;
            }
            Ranking();
            return res;
        }
    }

    // 命令号中只以字面量出现在客户端代码里的那些
    public static class Cmds
    {
        public const uint UPDATE_NAME = 100002, QUERY_BASE_INFO = 100004, RMB_TRY_BUY = 100010,
            CURRENCY_BUY = 100014, ENTER_LEVEL = 100018, TAKE_REVENGE = 100028, RANK_REWARD = 100030,
            USE_DEBRIS = 100036, SETTLE_FLOP = 100042, COLLECT_EXCHANGE = 100048, UPLOAD_PHONE = 100050,
            GET_ROB_LIST = 100052, UPGRADE_STONE = 100024, UPGRADE_FINANCIAL = 100046, GET_ROBBERS = 100054, QUERY_FINANCIAL = 100056, LUCK_DRAW = 100068,
            UPLOAD_LUCK_DRAW = 100070, QUERY_POINTS = 100072;
    }
}
