/*
 * Applies incoming hits to a partner: Awake subscribes Damage to this object's DAMAGE event and
 * RestBlood to RESURGENCE, and Start fills health from the EnemyModel. Damage rewrites the hit's
 * DamageF from attack and defence. It subtracts that from the model's current HP only for hits not
 * from the player team, and calls Die when HP reaches zero. In PVE with enemy type 29, Die refills
 * local health and hands off to PartnerManager.PveDead. PveDead's Invincible state makes later
 * Damage calls return early until the partner is reborn.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PartnerDamage : MonoBehaviour
{
    public struct MessageStu
    {
        public GameObject beAttacked;
        public ObscuredInt iscrit;
        public Vector3 hitPos;
        public DamageInfo damage;
    }
    private EnemyModel m_enemyModel;
    private PartnerManager m_partner;
    private ObscuredFloat MaxHealth = 5f;
    private ObscuredFloat m_CurrentHealth = 0f;

    public void Awake()
    {
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
        vp_TargetEvent.Register(gameObject, EventName.RESURGENCE, RestBlood);
    }

    public void Start()
    {
        RestBlood();
    }

    void RestBlood()
    {
        m_enemyModel = GetComponent<EnemyModel>();
        m_partner = GetComponent<PartnerManager>();

        // Local health mirrors the model's configured HP; it is refilled here without touching
        // Enemy_CurrentHp.
        MaxHealth = m_enemyModel.enemy_HP;
        m_CurrentHealth = MaxHealth;
    }

    /// <summary>
    /// 受击
    /// </summary>
    /// <param name="damage"></param>
    public virtual void Damage(DamageInfo damage)
    {
        if (m_enemyModel.State == EnemyModel.E_ENEMY_STATE.Invincible || !m_enemyModel.Loaded)
            return;

        // Stops a second death while local health is at zero; after a PVE revive local health is
        // already full, so the Invincible check above is what blocks hits then.
        if (m_CurrentHealth <= 0)
            return;

        BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();
        GetDamage(damage, attackStu);

        if (!DamageInfo.HurtFromPlayerTeam(damage.Type))
        {
            Vector3 hitPos = damage.Hit.hit.transform.position;

            // Clamped at zero so an overkill hit still leaves HP at exactly 0 for the death check
            // below.
            m_enemyModel.Enemy_CurrentHp = Mathf.Max(m_enemyModel.Enemy_CurrentHp - damage.DamageF, 0);
            m_enemyModel.Enemy_CurrentHp = m_enemyModel.Enemy_CurrentHp;
            m_CurrentHealth = m_enemyModel.Enemy_CurrentHp;
            if (m_CurrentHealth <= 0)
            {
                if (m_enemyModel.Shooter != null && m_enemyModel.Shooter)
                {
                    m_enemyModel.Shooter.ShowEffect(-1);
                }
                Die(attackStu.Iscrit, damage);
            }
        }
    }

    /// <summary>
    /// 计算伤害
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="attackStu"></param>
    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        float def = GetDef(damage);
        BattleUtil.Instance.GetAttackStu(damage, attackStu);

        // Defence can at most reduce the base to 1 before scaling: attack 50, defence 60, weight
        // 1.5 and crit 2 give max(-10, 1) × 1.5 × 2 = 3.
        float result = (Mathf.Max(attackStu.attack - def, 1) * attackStu.attackWeight * attackStu.critDamage);

        damage.DamageF = result;
    }

    /// <summary>
    /// 计算防御
    /// </summary>
    /// <param name="damage"></param>
    private float GetDef(DamageInfo damage)
    {
        float p_def = m_enemyModel.Enemy_def;
        return p_def;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    private void Die(int iscrit, DamageInfo damageInfo)
    {
        if (m_enemyModel && GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve && m_enemyModel.enemy_type == 29)
        {
            PveRevive();
        }
    }


    protected virtual void OnDestroy()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
        vp_TargetEvent.Unregister(gameObject, EventName.RESURGENCE, RestBlood);
    }

    /// <summary>
    /// PVE中伙伴的复活
    /// </summary>
    void PveRevive()
    {
        RestBlood();
        m_partner.PveDead();
    }
}
