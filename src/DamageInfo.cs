/*
 * Carries one hit from its source to DamageHandler: who caused it, its DamageType, the projectile
 * transform, the hit data and a damage value that DamageHandler.GetDamage replaces with the
 * computed amount. The static helpers classify sources by exact runtime type and damage types by
 * fixed sets. The handler uses them to decide which events to raise and who gets kill credit.
 */
using UnityEngine;

/// <summary>
/// 伤害数据
/// </summary>
public class DamageInfo  {

    public enum DamageType // Damagetype
    {
		Unknown = 0,
        EnemyBullet = 1, //敌人子弹
		PlayerBullet = 2,
		EnemyExplosion = 3, //敌人爆炸
		PlayerExplosion = 4,
		OilExplosion = 5,
		MineExplosion = 6,
		EnemyAxe = 7,//敌人斧头
		PartnerBullet = 8, //伙伴子弹
		EnemyFireGround = 9, //敌人火地
		AllExplosion = 10, //敌友全伤害
		ZombieExplosion=11,//傻子僵尸的爆炸伤害
		EnemyHand=12,//敌人手掌
		ZombieStorm=13,//僵尸风暴
		SkillBuffDamage=14,//技能Buffer伤害
		EnemySmog=15, //毒雾
		EnemyFlash=16, //破片
		BuffDamage=17, //类似圣诞树雪球
		Spikes=18, //加帕尔刺
		PartnerExplosion=19, //伙伴手雷
	}

	public enum BulletType
	{
		E_Commom = 0,
		E_Dragon = 1,
		E_Max = 2,
	}

    public BulletType m_bulletType = 0;

    public static bool IsHurtFromPlayer(DamageInfo.DamageType type)
    {
        // Partner damage is not included; HurtFromPlayerTeam adds it.
        return type == DamageInfo.DamageType.PlayerBullet || type == DamageInfo.DamageType.PlayerExplosion;
    }
    
    /// <summary>
    /// 攻击类型
    /// </summary>
    DamageType m_type;
    /// <summary>
    /// 攻击来源，根据来源进行计算
    /// </summary>
    object m_attackSource;
    /// <summary>
    /// 命中的信息
    /// </summary>
    Hit m_hit;
    /// <summary>
    /// 自定义的伤害，以及实际伤害
    /// </summary>
    float m_damageF;

    /// <summary>
    /// 子弹
    /// </summary>
    Transform m_attackItem;
    

    /// <summary>
    /// Hit is not set here; it must be assigned before the info reaches DamageHandler, which reads
    /// Hit.hit to find the layer.
    /// </summary>
    public DamageInfo(object attackSource, DamageType type, Transform attackItem, float damageF)
    {
        m_attackSource = attackSource;
        m_type = type;
        m_attackItem = attackItem;
        m_damageF = damageF;
    }

    public DamageType Type
    {
        get { return m_type; }
        set { m_type = value; }
    }
    public object AttackSource
    {
        get { return m_attackSource; }
        set { m_attackSource = value; }
    }
    public Hit Hit
    {
        get { return m_hit;  }
        set { m_hit = value; }
    }
    public float DamageF
    {
        get { return m_damageF; }
        set { m_damageF = value; }
    }

    public Transform AttackItem
    {

        get { return m_attackItem; }
        set { m_attackItem = value; }
    }

    /// <summary>
    /// 攻击来源为敌人
    /// </summary>
    public static bool IsEnemy(object attackSource)
    {
        // This is an exact type comparison, so a subclass of EnemyModel does not match and a null
        // source throws; the same holds for the source checks below.
        return attackSource.GetType() == typeof(EnemyModel);
    }

    public static bool IsPlayer(object attackSource)
    {
        return attackSource.GetType() == typeof(PlayerData);
    }

    public static bool IsPartner(object attackSource)
    {
        return attackSource.GetType() == typeof(PartnerManager);
    }

    public static bool IsPlayerItem(object attackSource)
    {
        
        return attackSource.GetType() == typeof(Cannon);
    }

    public static bool IsHurtFromEnemy(DamageInfo.DamageType type)
    {
        return type == DamageInfo.DamageType.EnemyBullet || type == DamageInfo.DamageType.EnemyExplosion;
    }

	public static bool HurtFromPlayerTeam(DamageInfo.DamageType type)
	{
		// Covers both player and partner bullets and explosions.
		return type == DamageInfo.DamageType.PlayerBullet || type == DamageInfo.DamageType.PlayerExplosion ||
			type == DamageInfo.DamageType.PartnerBullet || type == DamageInfo.DamageType.PartnerExplosion;
	}
}
