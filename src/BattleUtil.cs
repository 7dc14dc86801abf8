/*
 * Turns a DamageInfo into attack numbers and spreads area damage. GetAttackStu sorts a hit into
 * normal, headshot or explosion and writes the result into an AttackStu the caller owns. Both
 * AttackMulti overloads collect colliders, one by sphere overlap and one by a forward sphere
 * sweep, and pass them to SendDamage. SendDamage sends the shared DamageInfo once per damage root.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战斗计算: 一次攻击的攻击力/部位权重/暴击, 以及范围伤害.
/// </summary>
public class BattleUtil : SingletonCS<BattleUtil>
{
    /// <summary>
    /// 一次攻击要用的数值. Iscrit: 1 普通命中, 2 爆头, 3 爆炸.
    /// </summary>
    public class AttackStu
    {
        public float attack;
        public float attackWeight = 1;
        public float critDamage = 1;
        public int Iscrit = 1;
    }

    /// <summary>爆头伤害倍数</summary>
    public const float HEAD_CRIT_DAMAGE = 2f;

    /// <summary>
    /// 攻击力就是攻击方给的伤害(DamageF); 爆炸算第3类, 打中头部(HitPoint)算爆头, 伤害翻倍.
    /// </summary>
    public void GetAttackStu(DamageInfo damage, AttackStu attackStu)
    {
        // Every field is reset first, so a reused AttackStu keeps nothing from an earlier hit.
        attackStu.attack = damage.DamageF;
        attackStu.attackWeight = 1;
        attackStu.critDamage = 1;
        attackStu.Iscrit = 1;
        // Explosion is checked before the head test, so an explosion whose hit collider has a
        // HitPoint still ends as Iscrit 3 with critDamage 1.
        if (IsExplosion(damage.Type))
        {
            attackStu.Iscrit = 3;
        }
        else if (damage.Hit != null && damage.Hit.hit != null && damage.Hit.hit.GetComponent<HitPoint>())
        {
            // Example: DamageF 40 landing on a HitPoint collider gives attack 40, Iscrit 2 and
            // critDamage 2.
            attackStu.Iscrit = 2;
            attackStu.critDamage = HEAD_CRIT_DAMAGE;
        }
    }

    /// <summary>
    /// Any type not listed here returns false, so a new explosion type counts as a normal hit until
    /// it is added.
    /// </summary>
    static bool IsExplosion(DamageInfo.DamageType type)
    {
        switch (type)
        {
            case DamageInfo.DamageType.EnemyExplosion:
            case DamageInfo.DamageType.PlayerExplosion:
            case DamageInfo.DamageType.OilExplosion:
            case DamageInfo.DamageType.MineExplosion:
            case DamageInfo.DamageType.AllExplosion:
            case DamageInfo.DamageType.ZombieExplosion:
            case DamageInfo.DamageType.PartnerExplosion:
                return true;
        }
        return false;
    }

    /// <summary>
    /// 以攻击物(AttackItem)为中心, radius 内 mask 层上的每个角色各受一次伤害.
    /// 有命中时 damage.Hit 为最后一个被打中的部位, 否则保持 null.
    /// </summary>
    public static void AttackMulti(DamageInfo damage, float radius, int mask)
    {
        Collider[] colliders = Physics.OverlapSphere(damage.AttackItem.position, radius, mask);
        SendDamage(damage, colliders);
    }

    /// <summary>
    /// 从攻击物沿其前方 distance 远, 半径 radius 的范围内的角色各受一次伤害(风暴类技能).
    /// </summary>
    public static void AttackMulti(DamageInfo damage, float radius, int mask, float distance)
    {
        Ray ray = new Ray(damage.AttackItem.position, damage.AttackItem.forward);
        RaycastHit[] hits = Physics.SphereCastAll(ray, radius, distance, mask);
        Collider[] colliders = new Collider[hits.Length];
        for (int i = 0; i < hits.Length; i++)
        {
            colliders[i] = hits[i].collider;
        }
        SendDamage(damage, colliders);
    }

    static void SendDamage(DamageInfo damage, Collider[] colliders)
    {
        // 每个受击方会把算好的伤害写回 DamageF, 所以每次发送前恢复原值; 同一角色只打一次.
        float baseDamage = damage.DamageF;
        HashSet<GameObject> hitRoots = new HashSet<GameObject>();
        for (int i = 0; i < colliders.Length; i++)
        {
            Collider col = colliders[i];
            // Several colliders of one character map to one root, and a collider with no root
            // found counts as its own character.
            GameObject root = ColliderCache.Instance.GetRootDamages(col.gameObject);
            if (root == null)
            {
                root = col.gameObject;
            }
            // Example: three colliders on one enemy give one send, using the first of them in
            // array order.
            if (!hitRoots.Add(root))
            {
                continue;
            }
            damage.DamageF = baseDamage;
            // Hit uses the collider's transform position, not a surface contact point.
            damage.Hit = new Hit(col, col.transform.position);
            vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
        }
    }
}
