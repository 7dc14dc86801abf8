/*
 * Holds one weapon's battle stats read from wpnConfig. The GunData constructor ties the stats to
 * an owned gun and takes the skill id and level from that gun's skill when one exists.
 * LoadDataById fills every stat from a table row and creates the special bullet item when the row
 * names one. CreateLaser adds an aiming laser to sniper weapons.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 一把武器在战斗中的属性，取自 wpnConfig 表的一行。
/// 玩家的武器由 GunData（已拥有的枪）建出，敌人的武器由 LoadDataById(表 id) 读出。
/// </summary>
public class WeaponData
{
    public int wpn_ID;
    public int wpn_type;
    public string wpn_name;
    public string wpn_model;

    /// <summary>
    /// Fire power is kept as an ObscuredFloat, unlike the other stats.
    /// </summary>
    public ObscuredFloat Weapon_fire_power;
    public float Weapon_fire_rate;
    public float Weapon_magazine_size;
    public float Weapon_reload_speed;
    /// <summary>武器战力</summary>
    public float Weapon_all_combat;
    /// <summary>狙击开镜时镜头下压角度</summary>
    public float aim_angle;

    public int skillID;
    public int skillLevel;

    /// <summary>玩家武器对应的枪（敌人武器为 null）</summary>
    public GunData gunData;
    public SpecialBulletItem BulletItem;

    public WeaponData()
    {
    }

    /// <summary>
    /// 玩家已拥有的一把枪；gun 为 null 表示该槽位空着（wpn_ID 为 0）
    /// </summary>
    public WeaponData(GunData gun)
    {
        gunData = gun;
        // With a null gun nothing is loaded, so every stat keeps its default and wpn_ID stays 0.
        if (gun == null)
        {
            return;
        }
        LoadDataById(((int)gun.WeaponID).ToString());
        SkillData skill = SkillDataManager.Instance.GetSkillData(gun.SkillUniqueID);
        // The owned skill's id and level replace skill_ID from the table. When no skill is found,
        // the table value stays and skillLevel stays 0.
        if (skill != null)
        {
            skillID = skill.SkillID;
            skillLevel = skill.SkillLevel;
        }
    }

    /// <summary>
    /// 按 wpnConfig 的 id 读属性。敌人用的 id 可能带等级后缀（如 1101003），表里没有这一行时按
    /// id/1000 的基础武器读。
    /// </summary>
    public void LoadDataById(ObscuredString id)
    {
        string sid = id;
        CSVReader table = wpnConfig.Instance();
        // Only one fallback is tried, and only for ids longer than 4 characters. The last three
        // characters are dropped, and the shortened id is then read without a further check.
        if (table.getById(sid, "wpn_ID") == CSVReader.MISSING && sid.Length > 4)
        {
            sid = sid.Substring(0, sid.Length - 3);
        }
        wpn_ID = table.getIntById(sid, "wpn_ID");
        wpn_type = table.getIntById(sid, "wpn_type");
        wpn_name = table.getById(sid, "wpn_name");
        wpn_model = table.getById(sid, "wpn_model");
        Weapon_fire_power = table.getFloatById(sid, "wpn_fire_power");
        Weapon_fire_rate = table.getFloatById(sid, "wpn_fire_rate");
        Weapon_magazine_size = table.getFloatById(sid, "wpn_magazine_size");
        Weapon_reload_speed = table.getFloatById(sid, "wpn_reload_speed");
        Weapon_all_combat = table.getFloatById(sid, "wpn_combat");
        aim_angle = table.getFloatById(sid, "aim_angle");
        skillID = table.getIntById(sid, "skill_ID");
        int bulletId = table.getIntById(sid, "special_bullet");
        // BulletItem stays null for rows whose special_bullet is 0 or less.
        if (bulletId > 0)
        {
            BulletItem = new SpecialBulletItem(bulletId);
        }
    }

    /// <summary>
    /// 狙击类武器装上激光瞄准线（挂在 parent 下）
    /// </summary>
    public void CreateLaser(GameObject owner, Transform parent)
    {
        // Non-sniper weapons and a missing parent get no laser.
        if (wpn_type != (int)GameDefine.EN_WPN_TYPE.E_SNIPE || parent == null)
        {
            return;
        }
        GameObject laser = Object.Instantiate(Resources.Load("effect/laser")) as GameObject;
        if (laser == null)
        {
            return;
        }
        laser.name = owner.name + "_laser";
        // worldPositionStays is false, so the laser keeps the prefab's local offset under parent.
        laser.transform.SetParent(parent, false);
    }
}
