/*
 * Fires one shot for an enemy or a partner. SetWeaponData records which owner supplies the stats,
 * and Owner resolves the model to read. Fire picks a head or body aim at random and gets a target,
 * then either hands off to the rocket launcher or rolls the hit rate and sends damage to the
 * target's damage root. ShowEffect switches the muzzle effect children.
 */
using UnityEngine;

/// <summary>
/// 敌人/伙伴的开枪: 挂在右手的 ef_gunfire 上. 每次 Fire 向 GameModeManager 给的目标打一发,
/// 按命中率判定是否打中, 打中则向目标所属角色发 DAMAGE.
/// </summary>
public class Shooter : MonoBehaviour
{
    /// <summary>瞄准部位: 1 头, 2 胸口</summary>
    public const int AIM_HEAD = 1;
    public const int AIM_BODY = 2;

    private EnemyModel m_enemy;
    private PartnerManager m_partner;

    /// <summary>
    /// 武器数据的来源: 敌人自己(EnemyModel) 或 PVE 伙伴(PartnerManager).
    /// </summary>
    public void SetWeaponData(object owner)
    {
        m_partner = owner as PartnerManager;
        // Both casts always run, so only the field matching the owner's type is set and the other
        // is cleared; any other owner type clears both.
        m_enemy = owner as EnemyModel;
    }

    EnemyModel Owner
    {
        get
        {
            // A partner that has data takes priority; otherwise the stored enemy is used, then any
            // EnemyModel on this object or its parents.
            if (m_partner != null && m_partner.PartnerData != null)
            {
                return m_partner.PartnerData;
            }
            return m_enemy != null ? m_enemy : GetComponentInParent<EnemyModel>();
        }
    }

    /// <summary>
    /// 1 显示枪口特效(出生/复活), -1 隐藏(死亡).
    /// </summary>
    public void ShowEffect(int state)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(state > 0);
        }
    }

    public void Fire()
    {
        EnemyModel model = Owner;
        if (model == null || model.IsDead())
        {
            return;
        }
        // Random.value lies in [0,1], so head and body are each picked about half the time.
        int aim = Random.value < 0.5f ? AIM_HEAD : AIM_BODY;
        // 和瞄准任务(AcAimStandard, AcPvpAim)一样按类型取目标: PVE 伙伴(29)打敌人, 敌人打玩家或伙伴
        Transform target = GameModeManager.Instance.GetEnemyTarget(aim, model.enemy_type, EnemyModel.E_PVP_TEAM.None);
        if (target == null)
        {
            return;
        }
        // 手上举着火箭筒(火箭兵, 牛仔, 换上火箭筒的伙伴)时这一发是火箭弹, 落到目标处爆炸
        if (model.RpgGun != null && model.RpgGun.gameObject.activeSelf)
        {
            model.RpgGun.Fire(model, m_partner, target.position);
            return;
        }
        // 命中率 hit_probability, 0~1
        if (Random.value > model.Enemy_HitRate)
        {
            return;
        }
        GameObject root = ColliderCache.Instance.GetRootDamages(target.gameObject);
        if (root == null)
        {
            root = target.root.gameObject;
        }
        // A negative weapon power is clamped to 0 before the attack value is added, so a power of
        // -5 and an attack of 10 give 10.
        float power = Mathf.Max(model.WpnPower, 0) + model.enemy_atk;
        DamageInfo damage;
        if (m_partner != null)
        {
            damage = new DamageInfo(m_partner, DamageInfo.DamageType.PartnerBullet, transform, power);
        }
        else
        {
            damage = new DamageInfo(model, DamageInfo.DamageType.EnemyBullet, transform, power);
        }
        damage.Hit = new Hit(target, target.position);
        vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
    }
}
