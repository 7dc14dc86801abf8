/*
 * Fires a delayed rocket. Damage is rolled at once; after the flight time the pooled explosion
 * effect appears at the target and damages everything within the radius on the chosen layers. The
 * effect is returned to the pool two seconds later.
 */
using UnityEngine;

/// <summary>
/// 敌人手上的火箭筒模型(items/RPG_Gun). 第一个子物体是装着的火箭弹.
/// 开火时火箭弹飞向目标点, 到了爆炸(ef_rpg_bomb), 半径内的对方受火箭筒(道具 402)的伤害.
/// </summary>
public class RPGGun : MonoBehaviour
{
    public float m_speed = 20f;
    public float m_radius = 3f;

    /// <summary>
    /// 复活中的士兵不拿火箭筒: 收起(留在手上, 换火箭筒时 AcPvpChangeRPG 再拿出来).
    /// </summary>
    public void RPGDestoryByCustom()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 打一发火箭弹: 敌人的炸玩家一方(PVE 里连伙伴), 伙伴(partner)的炸敌人.
    /// </summary>
    public void Fire(EnemyModel owner, PartnerManager partner, Vector3 target)
    {
        // Falls back to the owner's main item when it carries no item 402.
        ItemUseData item = owner.pve_items.Find(i => i.Item_id == "402");
        if (item == null)
        {
            item = owner.ItemData;
        }
        float damageF = Random.Range(item.Item_damage_lower, item.Item_damage_upper);
        // Flight time is distance over speed, so 30 units at 20 per second explodes after 1.5 s;
        // the target point is fixed at the moment of firing.
        float fly = Vector3.Distance(transform.position, target) / m_speed;
        TimerUtil.In(fly, delegate ()
        {
            GameObject bomb = ResoucesLoading.Instance.Instantiate(ResoucesLoading.RPG_BOMB, target, Quaternion.identity);
            DamageInfo damage;
            int mask;
            if (partner != null)
            {
                damage = new DamageInfo(partner, DamageInfo.DamageType.PartnerExplosion, bomb.transform, damageF);
                mask = 1 << Layers.Enemy;
            }
            else
            {
                damage = new DamageInfo(owner, DamageInfo.DamageType.EnemyExplosion, bomb.transform, damageF);
                // Outside PVE only the Police layer is hit.
                mask = GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve ? Layers.Mask.PveBlockers : 1 << Layers.Police;
            }
            BattleUtil.AttackMulti(damage, m_radius, mask);
            // The explosion effect goes back to the pool two seconds after it appears.
            TimerUtil.In(2f, delegate () { ResoucesLoading.Instance.Remove(bomb.transform); });
        });
    }
}
