/*
 * initGrenades must run first: it stores the damage data and the owner and parents the grenade to
 * the hand. ThrowGrenades reparents it through ResoucesLoading and moves it at constant speed to
 * the target over m_flyTime. When that tween completes, the grenade explodes and is removed back
 * through ResoucesLoading.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// PVE 伙伴扔的手雷: 先挂在右手上, 扔出后沿直线飞到目标点, 落地爆炸, 半径内的敌方受伤, 然后回对象池.
/// </summary>
public class Grenades : MonoBehaviour
{
    public float m_flyTime = 0.9f;
    public float m_radius = 3f;

    private GameObject m_rightHand;
    private DamageInfo.DamageType m_damageType;
    private ItemUseData m_itemData;
    private PartnerManager m_owner;

    public void initGrenades(GameObject _rightHand, DamageInfo.DamageType _damageType, ItemUseData _data, PartnerManager _owner)
    {
        m_rightHand = _rightHand;
        m_damageType = _damageType;
        m_itemData = _data;
        m_owner = _owner;
        transform.SetParent(m_rightHand.transform);
        transform.localPosition = Vector3.zero;
    }

    public void ThrowGrenades(Vector3 _target)
    {
        ResoucesLoading.Instance.RestParent(transform);
        transform.DOMove(_target, m_flyTime).SetEase(Ease.Linear).OnComplete(Explode);
    }

    void Explode()
    {
        vp_GlobalEvent.Send(EventName.GRENADERBOOM);
        // Damage is rolled once per blast and dealt to every enemy inside m_radius.
        float damageF = Random.Range(m_itemData.Item_damage_lower, m_itemData.Item_damage_upper);
        DamageInfo damage = new DamageInfo(m_owner, m_damageType, transform, damageF);
        // 伙伴的手雷只炸敌人
        int mask = 1 << Layers.Enemy;
        BattleUtil.AttackMulti(damage, m_radius, mask);
        ResoucesLoading.Instance.Remove(transform);
    }
}
