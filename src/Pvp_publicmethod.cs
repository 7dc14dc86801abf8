/*
 * Works out the local player's combat ratings from the equipped weapons and the trap hero. It maps
 * PVP scores, experience and power onto rows of the PVP_points, PVP_base_level, rank_name and
 * PVP_factor tables, and picks division sprites from a division number. It also packs player and
 * spending data into request objects. EnterLevel and Revenge handle the server's reply to a battle
 * request: they unpack the fort tables and both players' data into the shared PVPData instance,
 * then call PVP_Manager.Instance.GotoBattle.
 */
using System.Collections.Generic;
using UnityEngine;
using dataconfig;
using Network;
using pvp;

public class PVP_PublicMethod
{
    //武器威力（武器攻击总和）
    public static int GetWeaponPower()
    {
        // Adds Weapon_all_combat for each of the three weapon slots whose wpn_ID is above 0. Empty
        // slots add nothing, so with no weapons the result is 0.
        float power = 0;

        if (PlayerDataManager.GetInstance().m_weaponData[0].wpn_ID > 0)
        {
            power += (float)PlayerDataManager.GetInstance().m_weaponData[0].Weapon_all_combat;
        }

        if (PlayerDataManager.GetInstance().m_weaponData[1].wpn_ID > 0)
        {
            power += (float)PlayerDataManager.GetInstance().m_weaponData[1].Weapon_all_combat;
        }

        if (PlayerDataManager.GetInstance().m_weaponData[2].wpn_ID > 0)
        {
            power += (float)PlayerDataManager.GetInstance().m_weaponData[2].Weapon_all_combat;
        }

        // The float sum is truncated toward zero, e.g. 120.7 becomes 120.
        int totalPower = (int)power;

        return totalPower;
    }

    //陷阱威力（防御总和）
    public static int GetDefensePower()
    {
        float defensePower = 0;

        //判断是否装备陷阱
        if (PlayerDataManager.GetInstance().m_playerData.hero_ID != 0)
        {
            defensePower += PlayerDataManager.GetInstance().m_playerData.hero_Equip_combat_add;
        }

        // The hero_up row id packs hero and level as hero_ID*1000 + hero_cur_level, e.g. hero 3 at
        // level 12 gives "3012". This lookup runs even when hero_ID is 0, and then the id is just
        // the level.
        string th_level = ((int)(PlayerDataManager.GetInstance().m_playerData.hero_ID * 1000 + PlayerDataManager.GetInstance().m_playerData.hero_cur_level)).ToString();
        defensePower += hero_up.Instance().getIntById(th_level, "hero_combat_add");

        int totalPower = (int)defensePower;
        return totalPower;
    }

    //战力=装备战力加成+陷阱战力加成+武器威力
    public static int GetFightCapital()
    {
        // Repeats the sums of GetWeaponPower and GetDefensePower inline but truncates only once,
        // at the end. The result can therefore exceed the sum of those two results by one when
        // their fractional parts add up past a whole.
        float fightpower = 0;
        if (PlayerDataManager.GetInstance().m_weaponData[0].wpn_ID > 0)
        {
            fightpower += (float)PlayerDataManager.GetInstance().m_weaponData[0].Weapon_all_combat;
        }

        if (PlayerDataManager.GetInstance().m_weaponData[1].wpn_ID > 0)
        {
            fightpower += (float)PlayerDataManager.GetInstance().m_weaponData[1].Weapon_all_combat;
        }

        if (PlayerDataManager.GetInstance().m_weaponData[2].wpn_ID > 0)
        {
            fightpower += (float)PlayerDataManager.GetInstance().m_weaponData[2].Weapon_all_combat;
        }

        //判断是否装备陷阱
        if (PlayerDataManager.GetInstance().m_playerData.hero_ID != 0)
        {
            fightpower += PlayerDataManager.GetInstance().m_playerData.hero_Equip_combat_add;
        }

        string th_level = ((int)(PlayerDataManager.GetInstance().m_playerData.hero_ID * 1000 + PlayerDataManager.GetInstance().m_playerData.hero_cur_level)).ToString();
        fightpower += hero_up.Instance().getIntById(th_level, "hero_combat_add");

        int totalfightpower = (int)fightpower;
        return totalfightpower;
    }

    /// <summary>
    /// Sorts the list in place into descending order of m_battleID by selection: each pass finds
    /// the largest remaining value and swaps it into slot i. Equal values do not keep their
    /// original order, and lists of zero or one item are left unchanged.
    /// </summary>
    public static void SelectSort(List<BaseRankData> _list)
    {
        //获取需要排序的数据的数量
        int len = _list.Count;
        for (int i = 0; i < len - 1; i++)
        {
            //将a[i]作为最大数的初始值
            int smallIdx = i;
            for (int j = i + 1; j < len; j++)
            {
                //a[j]与当前最大值a[smallIdx]进行比较，如果大于，需要交换下标
                if (_list[j].m_battleID > _list[smallIdx].m_battleID)
                {
                    smallIdx = j;
                }
            }

            //smallIdx如果不等于i，则 i 不是最大数
            if (smallIdx != i)
            {
                //两者交换
                BaseRankData temp = new BaseRankData();
                temp = _list[smallIdx];
                _list[smallIdx] = _list[i];
                _list[i] = temp;
            }
        }
    }

    public static string GetDivisionText(int _score)
    {
        // A score at or above the total_points of the entry whose id equals the row count gets
        // that entry's Division text directly.
        if (_score >= PVP_points.Instance().getIntById(PVP_points.Instance().num().ToString(), "total_points"))
        {
            return PVP_points.Instance().getById(PVP_points.Instance().num().ToString(), "Division");

        }

        int left, right;
        // Otherwise the code walks adjacent rows by index, and a score in [row i, row i+1) returns
        // the entry with id i+1. For example, with row thresholds 0 and 100, a score of 50 returns
        // id "1".
        for (int i = 0; i < PVP_points.Instance().num() - 1; i++)
        {
            left = PVP_points.Instance().getInt(i, "total_points");
            right = PVP_points.Instance().getInt(i + 1, "total_points");
            if (_score >= left && _score < right)
            {
                return PVP_points.Instance().getById((i + 1).ToString(), "Division");
            }
        }
        // Reached when the score is below the row 0 threshold or falls into no interval; the
        // caller then gets null.
        return null;
    }

    /// <summary>
    /// 获取分数段ID，用于排行
    /// </summary>
    /// <param name="_score"></param>
    /// <returns></returns>
    public static int GetDivision(int _score)
    {
        // Uses the same thresholds as GetDivisionText but returns the id number itself. That is
        // the row count for the top band, i+1 for an interval, and 0 when no band matches.
        if (_score >= PVP_points.Instance().getIntById(PVP_points.Instance().num().ToString(), "total_points"))
        {
            return PVP_points.Instance().num();
        }
        int left, right;
        for (int i = 0; i < PVP_points.Instance().num() - 1; i++)
        {
            left = PVP_points.Instance().getInt(i, "total_points");
            right = PVP_points.Instance().getInt(i + 1, "total_points");
            if (_score >= left && _score < right)
            {
                return i + 1;
            }
        }
        return 0;

    }

    public static Sprite GetDivisionLogo(int _division)
    {
        // Groups divisions five per tier using integer division, e.g. division 7 gives (7-1)/5 =
        // 1, which is Silver. Divisions 1 to 25 cover the five tiers, and anything above 25
        // returns null. Division 0 also gives tier 0, because C# truncates -1/5 to 0.
        int colour = (_division - 1) / 5;
        int level = _division - colour * 5;
        switch (colour)
        {
            case (0):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Bronze_Division_Logo");
            case (1):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Silver_Division_Logo");
            case (2):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Golden_Division_Logo");
            case (3):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Diamond_Division_Logo");
            case (4):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Superior_Division_Logo");
            default:
                return null;
        }
    }
    public static Sprite GetDivisionType(int _division)
    {
        // Uses the same five-per-tier grouping as GetDivisionLogo but picks the division type
        // sprite instead of the logo.
        int colour = (_division - 1) / 5;
        int level = _division - colour * 5;
        switch (colour)
        {
            case (0):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Bronze_Division");
            case (1):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Silver_Division");
            case (2):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Golden_Division");
            case (3):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Diamond_Division");
            case (4):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Superior_Division");
            default:
                return null;
        }
    }

    public static Sprite GetDivisionTLv(int _division)
    {
        // level is the position inside the tier, 1 to 5, e.g. division 7 gives 7 - 5 = 2. The
        // sprite order is reversed, so level 2 shows Division_Lv4. Division 0 gives level 0 and
        // returns null.
        int colour = (_division - 1) / 5;
        int level = _division - colour * 5;
        switch (level)
        {
            case (1):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Division_Lv5");
            case (2):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Division_Lv4");
            case (3):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Division_Lv3");
            case (4):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Division_Lv2");
            case (5):
                return IconManager.Instance.GetSpriteByImgName("BaseUI/Division_Lv1");
            default:
                return null;

        }

    }
    public static int GetBaseLevel(int _exp)
    {
        // Experience at or above the last row's EXP_total returns that row's base_level, so the
        // level caps at the table's final row.
        if (_exp >= PVP_base_level.Instance().getInt((PVP_base_level.Instance().num() - 1), "EXP_total"))
        {
            return PVP_base_level.Instance().getInt((PVP_base_level.Instance().num() - 1), "base_level");

        }
        // Otherwise the interval [row i, row i+1) gives row i's base_level, not the next row's as
        // in the division lookups. For example, EXP_total rows of 0 and 50 with exp 30 give row
        // 0's level.
        for (int i = 0; i < PVP_base_level.Instance().num() - 1; i++)
        {
            int left = PVP_base_level.Instance().getInt(i, "EXP_total");
            int right = PVP_base_level.Instance().getInt(i + 1, "EXP_total");
            if (_exp >= left && _exp < right)
            {
                return PVP_base_level.Instance().getInt(i, "base_level");
            }
        }
        // Only reached when no interval matches, such as experience below row 0's EXP_total.
        return 0;

    }
    public static string GetRankTitle(string _rankNum)
    {
        int _id = 0;
        // Compares the rank string with ranking_ID on every row except the last. A match picks id
        // i+1 and stops, and a miss sets the id to the row count, so an unmatched rank falls to
        // the last entry. With one row or fewer the loop never runs and the id stays 0.
        for (int i = 0; i < rank_name.Instance().num() - 1; i++)
        {
            if (_rankNum == rank_name.Instance().get(i, "ranking_ID"))
            {

                _id = i + 1;
                break;
            }
            else
            {
                _id = rank_name.Instance().num();
            }

        }

        string _name = rank_name.Instance().getById(_id.ToString(), "ranking_name");

        return _name;

    }

    public static PVP_factor GetFactor(int _power)
    {
        // The returned object is filled from one PVP_factor table row, and only the eight fields
        // copied below are set.
        PVP_factor _factor = new PVP_factor();

        int row = 0;
        // Power at or above the last row's player_ce picks the last row, and power below row 0's
        // picks row 0.
        if (_power >= PVP_factor.Instance().getInt((PVP_factor.Instance().num() - 1), "player_ce"))
        {
            row = PVP_factor.Instance().num() - 1;

        }
        else if (_power < PVP_factor.Instance().getInt(0, "player_ce"))
        {
            row = 0;
        }
        else
        {
            // For power in between, the chosen row is the upper end of the interval. For example,
            // with player_ce of 0, 100 and 200, power 150 matches [100, 200) at i = 2 and uses row
            // 2.
            for (int i = 1; i < PVP_factor.Instance().num(); i++)
            {
                int left = PVP_factor.Instance().getInt(i - 1, "player_ce");
                int right = PVP_factor.Instance().getInt(i, "player_ce");
                if (_power >= left && _power < right)
                {
                    row = i;
                    break;
                }

            }
        }

        _factor.enemy_item_demage = PVP_factor.Instance().getFloat(row, "enemy_item_demage");
        _factor.enemy_atk_demage = PVP_factor.Instance().getFloat(row, "enemy_atk_demage");
        _factor.enemy_sniper_demage = PVP_factor.Instance().getFloat(row, "enemy_sniper_demage");
        _factor.enemy_connon_demage = PVP_factor.Instance().getFloat(row, "enemy_connon_demage");
        _factor.enemy_defense = PVP_factor.Instance().getFloat(row, "enemy_defense");
        _factor.enemy_hp = PVP_factor.Instance().getFloat(row, "enemy_hp");
        _factor.enemy_connon_hp = PVP_factor.Instance().getFloat(row, "enemy_connon_hp");
        _factor.enemy_fort_hp = PVP_factor.Instance().getFloat(row, "enemy_fort_hp");
        return _factor;


    }

    public static pvp.CommitStatisticsReq CommitStatistics()
    {
        // Bundles the spending statistics and the current client snapshot into one request. It
        // only builds the object; it does not send it.
        pvp.CommitStatisticsReq _commitStatisticsReq = new pvp.CommitStatisticsReq();

        _commitStatisticsReq.statistics_info = GetRMBStatisticsInfo();
        _commitStatisticsReq.clientinfo = GetClientInfo();


        return _commitStatisticsReq;



    }
    public static pvp.RMBStatisticsInfo GetRMBStatisticsInfo()
    {
        pvp.RMBStatisticsInfo _rmbStatisticsInfo = new pvp.RMBStatisticsInfo();
        _rmbStatisticsInfo.etatistics_uid = FunctionSwitch.UID;
        _rmbStatisticsInfo.total_money=(uint)SaveManager.Instance.LoadCostMoney();
        _rmbStatisticsInfo.cur_money = (uint)SaveManager.Instance.LoadHonorCostMoney();
        _rmbStatisticsInfo.pay_platform_type = GlobalData.PayPlatform;

        return _rmbStatisticsInfo;
    }

    public static ClientInfo GetClientInfo()
    {
        ClientInfo info = new ClientInfo();

        //玩家信息
        info.gold = (int)PlayerDataManager.GetInstance().GoldMoney;
        info.diamond = (int)PlayerDataManager.GetInstance().Diamonds;
        info.health = (int)PlayerDataManager.GetInstance().m_playerData.hero_total_HP;
        info.defend = (int)PlayerDataManager.GetInstance().m_playerData.hero_total_def;
        info.consume_gold = (int)SaveManager.Instance.LoadCostGold();

        info.consume_diamond = (int)SaveManager.Instance.LoadCostDiamond();

        // Visits the three weapon slots and skips empty ones (wpn_ID 0 or less), so guninfo holds
        // up to three entries in slot order.
        for (int i = 0; i < 3; i++)
        {
            if (PlayerDataManager.GetInstance().m_weaponData[i].wpn_ID <= 0)
            {
                continue;
            }

            GunInfo gunInfo = new GunInfo();
            gunInfo.id = (int)PlayerDataManager.GetInstance().m_weaponData[i].gunData.WeaponID;

            gunInfo.star = (int)PlayerDataManager.GetInstance().m_weaponData[i].gunData.WeaponStar;
            // The gun level is looked up by weapon id through WeaponDataManager, not read from the
            // slot.
            gunInfo.level = (int)WeaponDataManager.instance.GetParts((int)PlayerDataManager.GetInstance().m_weaponData[i].gunData.WeaponID).m_gunLevel;
            // A weapon without a skill (skillID 0 or less) reports skill 0 instead of its stored
            // skillLevel.
            if (PlayerDataManager.GetInstance().m_weaponData[i].skillID > 0)
            {
                gunInfo.skill = (int)PlayerDataManager.GetInstance().m_weaponData[i].skillLevel;
            }
            else
            {
                gunInfo.skill = 0;
            }
            gunInfo.damage = (int)PlayerDataManager.GetInstance().m_weaponData[i].Weapon_fire_power;
            gunInfo.type = PlayerDataManager.GetInstance().m_weaponData[i].gunData.WeaponType;
            info.guninfo.Add(gunInfo);
        }
        return info;
    }
    /// <summary>
    /// Handles the enter-level reply. A null reply or a nonzero status shows a network error, using
    /// code -2 when the reply could not be decoded. Otherwise PVPData is filled and the battle
    /// starts, and the return value tells which happened.
    /// </summary>
    public static bool EnterLevel(uint _cmd, byte[] _content)
    {
        bool result = false;

        pvp.EnterLevelRes _enterLevelRes = Network.PackCodec.Deserialize<pvp.EnterLevelRes>(_content);

        if (_enterLevelRes != null && _enterLevelRes.status == 0)
        {

            pvp.FortInfo _fortInfo = _enterLevelRes.fortinfo;
            int fortNum = _fortInfo.fort_num;
            PVPData.Instance.Fortnum = fortNum;
            string str = _fortInfo.fort_level;
            // Each fort table arrives as text that is decoded to bytes, decompressed, and read as
            // UTF-8, then parsed as CSV under its table name. The same three steps repeat for
            // fort_level_all and fort_mode.
            byte[] buf1 = (HttpUtility.Instance.Decode(str));
            byte[] buf2 = HttpUtility.Instance.UncompressBuffer(buf1);
            string valueString = System.Text.Encoding.UTF8.GetString(buf2);


            PVPData.Instance.LevelConfigData = new CSVReader("fort_level", valueString);

            string str1 = _fortInfo.fort_level_all;
            byte[] buf3 = (HttpUtility.Instance.Decode(str1));
            byte[] buf4 = HttpUtility.Instance.UncompressBuffer(buf3);
            string valueString1 = System.Text.Encoding.UTF8.GetString(buf4);


            PVPData.Instance.LevelData = new CSVReader("fort_level_all", valueString1);

            string str2 = _fortInfo.fort_mode;
            byte[] buf5 = (HttpUtility.Instance.Decode(str2));
            byte[] buf6 = HttpUtility.Instance.UncompressBuffer(buf5);
            string valueString2 = System.Text.Encoding.UTF8.GetString(buf6);


            PVPData.Instance.Fortmode = new CSVReader("fort_mode", valueString2);





            PVPData.Instance.BattleID = _enterLevelRes.battle_id;

            BaseFightData _bf = new BaseFightData();

            PVPData.Instance.BaseFightData = _bf;


            //陷阱威力相关
            string level_config = _enterLevelRes.level_config;
            // level_config is only decoded, not decompressed, before it is deserialized into the
            // PVP_factor used for the battle.
            byte[] _bytes = HttpUtility.Instance.Decode(level_config);

            PVP_factor _factor = Network.PackCodec.Deserialize<PVP_factor>(_bytes);
            _bf.Factor = _factor;
            _bf.Power = (float)_enterLevelRes.defend.power;
            _bf.DefendExtra = _enterLevelRes.defend.defense_extra;
            // Both the attacker and defender summaries take the server's power value here, whereas
            // Revenge builds the attacker's power from attack plus defend.
            PVPData.Instance.setUserInfo(PVPData.Instance.AttackerInfo, _enterLevelRes.attack.name, _enterLevelRes.attack.uid, _enterLevelRes.attack.power, _enterLevelRes.attack.score);
            PVPData.Instance.setUserInfo(PVPData.Instance.DefenderInfo, _enterLevelRes.defend.name, _enterLevelRes.defend.uid, _enterLevelRes.defend.power, _enterLevelRes.defend.score);
            PVPData.Instance.PvpAttackInfo = _enterLevelRes.attack;
            PVPData.Instance.PvpAttackInfo.defend = _enterLevelRes.clientinfo.defend;
            // After defend is taken from clientinfo, the attacker's attack is rebuilt as the sum
            // of all gun damages there, e.g. guns of 300 and 450 give 750.
            PVPData.Instance.PvpAttackInfo.attack = 0;
            for (int i = 0; i < _enterLevelRes.clientinfo.guninfo.Count; i++)
            {
                PVPData.Instance.PvpAttackInfo.attack += _enterLevelRes.clientinfo.guninfo[i].damage;
            }

            PVPData.Instance.PvpDefenderInfo = _enterLevelRes.defend;
            PVPData.Instance.ClientInfo = _enterLevelRes.clientinfo;

            // With a positive medic kit count, the kit item is removed and then added back with
            // the server's count.
            if (_enterLevelRes.attack.total_medic_kit > 0)
            {
                ItemManager.instance.removeItem(AddPvpHpButton.PVPHPID);
                ItemManager.instance.AddItem(AddPvpHpButton.PVPHPID, _enterLevelRes.attack.total_medic_kit);
            }

            //药包
            ItemManager.instance.SetItemNum(404, _enterLevelRes.attack.total_medic_kit);

            // The entry count is saved only on success, after all the battle data is in place.
            SaveManager.Instance.SaveEnterPVPCount(1);

            // GotoBattle is called last, so every PVPData field above is already set when it runs.
            PVP_Manager.Instance.GotoBattle();
            result = true;

        }
        else
        {
            //进入关卡失败
            PopUiManager.GetInstance().ShowNetError(_enterLevelRes == null ? -2 : _enterLevelRes.status);

        }
        return result;

    }
    /// <summary>
    /// Unpacks a revenge reply the same way EnterLevel does. It differs in how the attacker's power
    /// is built, in leaving medic kit items and the PVP entry count untouched, and in showing a
    /// fixed network dialog on failure instead of the status code.
    /// </summary>
    public static bool Revenge(uint _cmd, byte[] _content)
    {
        bool result = false;

        pvp.TakeRevengeRes _takeRevengeRes = Network.PackCodec.Deserialize<pvp.TakeRevengeRes>(_content);

        if (_takeRevengeRes != null && _takeRevengeRes.status == 0)
        {
            pvp.FortInfo _fortInfo = _takeRevengeRes.fortinfo;
            int fortNum = _fortInfo.fort_num;
            PVPData.Instance.Fortnum = fortNum;
            string str = _fortInfo.fort_level;
            byte[] buf1 = (HttpUtility.Instance.Decode(str));
            byte[] buf2 = HttpUtility.Instance.UncompressBuffer(buf1);
            string valueString = System.Text.Encoding.UTF8.GetString(buf2);


            PVPData.Instance.LevelConfigData = new CSVReader("fort_level", valueString);

            string str1 = _fortInfo.fort_level_all;
            byte[] buf3 = (HttpUtility.Instance.Decode(str1));
            byte[] buf4 = HttpUtility.Instance.UncompressBuffer(buf3);
            string valueString1 = System.Text.Encoding.UTF8.GetString(buf4);


            PVPData.Instance.LevelData = new CSVReader("fort_level_all", valueString1);

            string str2 = _fortInfo.fort_mode;
            byte[] buf5 = (HttpUtility.Instance.Decode(str2));
            byte[] buf6 = HttpUtility.Instance.UncompressBuffer(buf5);
            string valueString2 = System.Text.Encoding.UTF8.GetString(buf6);


            PVPData.Instance.Fortmode = new CSVReader("fort_mode", valueString2);





            PVPData.Instance.BattleID = _takeRevengeRes.battle_id;
            BaseFightData _bf = new BaseFightData();
            PVPData.Instance.BaseFightData = _bf;
            _bf.Power = (float)_takeRevengeRes.defend.power;
            _bf.DefendExtra = _takeRevengeRes.defend.defense_extra;


            string level_config = _takeRevengeRes.level_config;
            byte[] _bytes = HttpUtility.Instance.Decode(level_config);
            PVP_factor _factor = Network.PackCodec.Deserialize<PVP_factor>(_bytes);
            _bf.Factor = _factor;

            // The attacker's displayed power is attack plus defend from the reply, not a single
            // power field.
            PVPData.Instance.setUserInfo(PVPData.Instance.AttackerInfo, _takeRevengeRes.attack.name, _takeRevengeRes.attack.uid, _takeRevengeRes.attack.attack + _takeRevengeRes.attack.defend, _takeRevengeRes.attack.score);
            PVPData.Instance.setUserInfo(PVPData.Instance.DefenderInfo, _takeRevengeRes.defend.name, _takeRevengeRes.defend.uid, _takeRevengeRes.defend.power, _takeRevengeRes.defend.score);
            PVPData.Instance.PvpAttackInfo = _takeRevengeRes.attack;
            PVPData.Instance.PvpAttackInfo.defend = _takeRevengeRes.clientinfo.defend;

            PVPData.Instance.PvpAttackInfo.attack = 0;
            for (int i = 0; i < _takeRevengeRes.clientinfo.guninfo.Count; i++)
            {
                PVPData.Instance.PvpAttackInfo.attack += _takeRevengeRes.clientinfo.guninfo[i].damage;
            }
            PVPData.Instance.PvpDefenderInfo = _takeRevengeRes.defend;
            PVPData.Instance.ClientInfo = _takeRevengeRes.clientinfo;



            PVP_Manager.Instance.GotoBattle();
            result = true;

        }
        else
        {
            //进入关卡失败
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "网络异常\n\n请检查网络", false, 0);

        }
        // True only when the reply decoded with status 0 and the battle was started.
        return result;








    }







}
