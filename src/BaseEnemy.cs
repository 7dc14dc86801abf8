/*
 * Holds a role's ID and state flags and lets behaviour tasks ask about arrival, death and
 * distance, and trigger actions by broadcasting them with m_RoleID.
 */
using UnityEngine;

/// <summary>
/// 沿路径点跑动的角色(行为树 Role 类任务的执行者): 到达判断, 死亡标记, 按动作类型播放动作.
/// </summary>
public class BaseEnemy : MonoBehaviour
{
    /// <summary>到达目标点的判定距离</summary>
    public const float ARRIVE_DISTANCE = 0.5f;

    public int m_RoleID = 1;
    public bool m_IsArrived = false;
    public bool m_IsDead = false;
    public bool m_IsShoot = false;

    /// <summary>
    /// 水平距离小于 ARRIVE_DISTANCE 即算到达, 并记下 m_IsArrived.
    /// </summary>
    public bool CheckIsArrived(Vector3 _target)
    {
        Vector3 pos = transform.position;
        // Copying the current y onto the target makes the check horizontal, so height differences
        // are ignored.
        _target.y = pos.y;
        if (Vector3.Distance(pos, _target) < ARRIVE_DISTANCE)
        {
            // Once set, m_IsArrived is never cleared here, so later calls return true even after
            // the role moves away.
            m_IsArrived = true;
        }
        return m_IsArrived;
    }

    public bool GetIsDead()
    {
        return m_IsDead;
    }

    /// <summary>
    /// 离当前移动目标(导航目的地)的距离; 没有导航时为 0.
    /// </summary>
    public float GetTargetDis()
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            return 0;
        }
        return Vector3.Distance(transform.position, agent.destination);
    }

    public void RoleActbyType(GameDefine.RoleActionType _type)
    {
        // Broadcast globally, so listeners tell roles apart by m_RoleID.
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Send(EventName.ACTIONBYID, _type, m_RoleID);
    }
}
