/*
 * Builds a hero's stats for one level from two tables: per-level HP, defense, speed and experience
 * come from hero_up, and per-part defense factors come from hero. Static helpers read display and
 * purchase data straight from the hero table without building an instance. Clone gives battle code
 * an independent copy, since every field is a value type.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 角色数据：某个角色在某个等级时的属性。等级属性取自 hero_up 表（id = 角色ID*1000+等级），
/// 角色本身的信息（图标、模型、站位、购买商品、部位防御系数）取自 hero 表（id = 角色ID）。
/// </summary>
public class HeroData
{
    public int hero_ID;
    public int hero_cur_level;
    public int hero_cur_EXP;
    /// <summary>本级升到下一级所需经验</summary>
    public float hero_MaxEXP;

    public int hero_total_HP;
    public int hero_total_def;
    public float hero_total_speed;
    /// <summary>装备带来的战力加成</summary>
    public float hero_Equip_combat_add;

    /// <summary>战斗中的当前血量上限（开战时等于 hero_total_HP）</summary>
    public float hero_cur_HP;
    /// <summary>头、身体、四肢受击时的防御系数（乘以 hero_total_def）</summary>
    public float hero_cur_def_head;
    public float hero_cur_def_body;
    public float hero_cur_def_limbs;

    /// <summary>
    /// 一个角色的拥有情况（角色选择界面按 hero 表顺序列出）
    /// </summary>
    public class HeroPossession
    {
        public ObscuredInt Id;
        public bool Has;
    }

    public HeroData()
    {
    }

    public HeroData(int heroId, int level)
    {
        hero_ID = heroId;
        hero_cur_level = level;
        // The level row ID packs hero and level together; hero 3 at level 12 reads row "3012", so
        // levels stay under 1000 to remain in the hero's block.
        string upId = (heroId * 1000 + level).ToString();
        hero_MaxEXP = hero_up.Instance().getFloatById(upId, "hero_EXP");
        hero_total_HP = hero_up.Instance().getIntById(upId, "hero_HP");
        hero_total_def = hero_up.Instance().getIntById(upId, "hero_def");
        hero_total_speed = hero_up.Instance().getFloatById(upId, "hero_speed");
        string id = heroId.ToString();
        hero_cur_def_head = hero.Instance().getFloatById(id, "hero_def_head");
        hero_cur_def_body = hero.Instance().getFloatById(id, "hero_def_body");
        hero_cur_def_limbs = hero.Instance().getFloatById(id, "hero_def_limbs");
        // Starts at full health.
        hero_cur_HP = hero_total_HP;
    }

    /// <summary>
    /// 复制一份（战斗中的加成只改副本）
    /// </summary>
    public HeroData Clone()
    {
        // All fields are ints or floats, so the shallow copy shares nothing with the original.
        return (HeroData)MemberwiseClone();
    }

    public int GetHeroMaxHP()
    {
        return hero_total_HP;
    }

    /// <summary>
    /// 购买该角色的商品（hero 表 hero_product 列）
    /// </summary>
    public static BuyManager.EN_KindType GetHeroBuyID(ObscuredInt heroId)
    {
        // The column value is cast straight to the enum, with no range check.
        return (BuyManager.EN_KindType)hero.Instance().getIntById(((int)heroId).ToString(), "hero_product");
    }

    public static string GetHeroIcon(int heroId)
    {
        return hero.Instance().getById(heroId.ToString(), "hero_icon");
    }

    /// <summary>
    /// 主界面上角色模型的站位，hero 表 hero_pos 列 "x|y|z"
    /// </summary>
    public static Vector3 GetHeroLocalPos(int heroId)
    {
        string[] xyz = hero.Instance().getArrayById(heroId.ToString(), "hero_pos");
        Vector3 pos = Vector3.zero;
        // Anything other than exactly three parts leaves the position at zero.
        if (xyz.Length == 3)
        {
            // Invariant culture makes "1.5" parse the same under every device locale; a failed
            // parse sets that axis to 0.
            float.TryParse(xyz[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out pos.x);
            float.TryParse(xyz[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out pos.y);
            float.TryParse(xyz[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out pos.z);
        }
        return pos;
    }

    /// <summary>
    /// 角色模型预制体名（hero 表 hero_model 列）
    /// </summary>
    public static string GetHeroResourceId(int heroId)
    {
        return hero.Instance().getById(heroId.ToString(), "hero_model");
    }

    /// <summary>
    /// hero 表里的全部角色及是否已拥有（SaveManager.HaveRole）
    /// </summary>
    public static Dictionary<ObscuredInt, HeroPossession> GetHeroPossessionList()
    {
        Dictionary<ObscuredInt, HeroPossession> list = new Dictionary<ObscuredInt, HeroPossession>();
        CSVReader table = hero.Instance();
        for (int i = 0; i < table.num(); i++)
        {
            HeroPossession possession = new HeroPossession();
            possession.Id = table.getInt(i, "hero_ID");
            // Ownership is read from the save at call time, so the dictionary is a snapshot.
            possession.Has = SaveManager.Instance.HaveRole(possession.Id);
            // Keyed by table row index, not by hero ID, so keys run 0, 1, 2 in table order.
            list.Add(i, possession);
        }
        return list;
    }
}
