/*
 * Moves a pooled split-skill bullet forward each frame once MSG_INITDAMAGEDATA arrives, casting a
 * ray over that frame's distance against bullet blockers. A hit sends player-bullet damage to the
 * struck root, and either a hit or reaching m_range stops the bullet and returns it to the pool.
 * The message handler stays registered for the object's lifetime, so a reused bullet can be
 * started again.
 */
using UnityEngine;

/// <summary>
/// 分裂技能的子弹(SkillSplit 每一排打出的 SkillBullet): 收到 MSG_INITDAMAGEDATA 后沿自身前方飞, 打中的第一个角色
/// 中一发主角的子弹(威力是他手上的枪的), 打中东西或飞满射程后回对象池.
/// </summary>
public class SkillBullet : MonoBehaviour
{
    public float m_speed = 30f;
    public float m_range = 100f;

    private float m_flyDistance;
    private bool m_isFly = false;

    void Awake()
    {
        vp_TargetEvent<GameDefine.MessageType, System.Object>.Register(gameObject, GameDefine.MESSAGE_TARGET, EventMessageHandle);
    }

    void OnDestroy()
    {
        vp_TargetEvent<GameDefine.MessageType, System.Object>.Unregister(gameObject, GameDefine.MESSAGE_TARGET, EventMessageHandle);
    }

    private void EventMessageHandle(GameDefine.MessageType _msgType, System.Object _arg)
    {
        if (_msgType == GameDefine.MessageType.MSG_INITDAMAGEDATA)
        {
            m_flyDistance = 0;
            m_isFly = true;
        }
    }

    void Update()
    {
        if (!m_isFly)
        {
            return;
        }
        float step = m_speed * Time.deltaTime;
        RaycastHit hit;
        // The ray covers exactly this frame's step, so at 30 units per second and a 0.02 s frame
        // it checks 0.6 units ahead before moving.
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, step, Layers.Mask.BulletBlockers))
        {
            GameObject root = ColliderCache.Instance.GetRootDamages(hit.collider.gameObject);
            if (root != null)
            {
                PlayerData player = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
                DamageInfo damage = new DamageInfo(player, DamageInfo.DamageType.PlayerBullet, transform, player.WeaponData.Weapon_fire_power);
                damage.Hit = new Hit(hit.collider, hit.point);
                vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
            }
            // Any blocker stops the bullet, even one that has no damage root.
            Stop();
            return;
        }
        transform.position += transform.forward * step;
        m_flyDistance += step;
        if (m_flyDistance >= m_range)
        {
            Stop();
        }
    }

    void Stop()
    {
        m_isFly = false;
        ResoucesLoading.Instance.Remove(transform);
    }
}
