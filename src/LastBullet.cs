/*
 * Stores the hit message from BULLETTARGET. When LASTBULLET fires, it shows one reused bullet at
 * the camera, aimed at the hit point. Update moves the bullet until it arrives, hides it, and
 * sends the message to the hit enemy as LASTBULLETEND. A LASTBULLET without a stored message does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// 最后一枪(挂在主相机上): 打死最后一个敌人的那一发落在 10 米外时, DamageHandler 先不结算, 给出这一发
/// (BULLETTARGET) 并开始最后一枪(LASTBULLET); 这里放一颗子弹从相机飞向命中点, 到达后把这一发还给被打中的
/// 敌人(LASTBULLETEND), 由它结算死亡.
/// </summary>
public class LastBullet : MonoBehaviour
{
    public float m_speed = 30f;   //子弹飞行速度(米/秒)

    private object m_message;
    private Transform m_bullet;
    private Vector3 m_target;

    void Awake()
    {
        vp_GlobalEvent<object>.Register(EventName.BULLETTARGET, BulletTarget);
        vp_GlobalEvent.Register(EventName.LASTBULLET, Fire);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<object>.Unregister(EventName.BULLETTARGET, BulletTarget);
        vp_GlobalEvent.Unregister(EventName.LASTBULLET, Fire);
    }

    void BulletTarget(object messageStu)
    {
        m_message = messageStu;
    }

    void Fire()
    {
        if (m_message == null)
        {
            return;
        }
        m_target = ((DamageHandler.MessageStu)m_message).hitPos;
        if (m_bullet == null)
        {
            // Created once on first use and reused for later shots.
            m_bullet = (Instantiate(Resources.Load("effect/bullet")) as GameObject).transform;
        }
        m_bullet.gameObject.SetActive(true);
        m_bullet.position = transform.position;
        m_bullet.LookAt(m_target);
    }

    void Update()
    {
        if (m_message == null || m_bullet == null || !m_bullet.gameObject.activeSelf)
        {
            return;
        }
        // MoveTowards lands exactly on the target, so the equality test below ends the flight; at
        // 30 m/s, a 15 m shot takes half a second.
        m_bullet.position = Vector3.MoveTowards(m_bullet.position, m_target, m_speed * Time.deltaTime);
        if (m_bullet.position == m_target)
        {
            object message = m_message;
            // Cleared before sending, so Update stops and the next shot needs a fresh
            // BULLETTARGET.
            m_message = null;
            m_bullet.gameObject.SetActive(false);
            vp_TargetEvent<object>.Send(((DamageHandler.MessageStu)message).beAttacked, EventName.LASTBULLETEND, message);
        }
    }
}
