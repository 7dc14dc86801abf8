/*
 * Registered on its own GameObject. Each EXPLOSION_CREATE hits every target inside m_radius once,
 * through BattleUtil.AttackMulti.
 */
using UnityEngine;

/// <summary>
/// 爆炸伤害(燃烧弹落地的爆炸, 火地每一跳): 收到 EXPLOSION_CREATE(伤害类型, 道具数据) 时, 以自身为中心 m_radius 内的
/// 对方角色各受一次伤害, 伤害在道具的 item_damage_lower ~ item_damage_upper 之间. 玩家的只炸敌人, 敌人的只炸玩家.
/// </summary>
public class Explosion : MonoBehaviour
{
    public float m_radius = 3f;

    void Awake()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Register(gameObject, EventName.EXPLOSION_CREATE, Explode);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Unregister(gameObject, EventName.EXPLOSION_CREATE, Explode);
    }

    void Explode(DamageInfo.DamageType _type, ItemUseData _data)
    {
        object source = null;
        // By default the blast hits the Police layer and has no source. Damage from the player
        // switches it to the Enemy layer and uses the player's data as the source.
        int mask = 1 << Layers.Police;
        if (DamageInfo.IsHurtFromPlayer(_type))
        {
            source = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            mask = 1 << Layers.Enemy;
        }
        // Damage is rolled once and the same amount is dealt to every target hit.
        DamageInfo damage = new DamageInfo(source, _type, transform, Random.Range(_data.Item_damage_lower, _data.Item_damage_upper));
        BattleUtil.AttackMulti(damage, m_radius, mask);
    }
}
