/*
 * Moves its object in a straight line, at constant speed, toward a target once DOPATHHANDLE
 * arrives on this GameObject. On arrival it runs the optional callback with the supplied argument.
 * Each new request overwrites the target, speed and callback, so the callback of an unfinished
 * move is dropped.
 */
using UnityEngine;

/// <summary>
/// 让物体沿路径飞向目标: 收到 DOPATHHANDLE(路径信息, 到达回调, 回调参数)后以 m_speed 匀速飞到 m_target,
/// 到达时调用回调.
/// </summary>
public class PathHandle : MonoBehaviour
{
    public delegate void ArgCallback(object arg);

    // 值类型: 调用方直接填字段, 不 new
    public struct PathHandleinfo
    {
        public float m_speed;
        public Vector3 m_target;
    }

    private bool m_moving;
    private PathHandleinfo m_info;
    private ArgCallback m_callback;
    private object m_arg;

    void Awake()
    {
        vp_TargetEvent<PathHandleinfo, ArgCallback, object>.Register(gameObject, EventName.DOPATHHANDLE, DoPath);
    }

    void OnDestroy()
    {
        vp_TargetEvent<PathHandleinfo, ArgCallback, object>.Unregister(gameObject, EventName.DOPATHHANDLE, DoPath);
    }

    void DoPath(PathHandleinfo _info, ArgCallback _callback, object _arg)
    {
        m_moving = true;
        m_info = _info;
        m_callback = _callback;
        m_arg = _arg;
    }

    void Update()
    {
        if (!m_moving)
        {
            return;
        }
        // MoveTowards never overshoots the target, so the exact equality test below is reached on
        // arrival.
        transform.position = Vector3.MoveTowards(transform.position, m_info.m_target, m_info.m_speed * Time.deltaTime);
        if (transform.position == m_info.m_target)
        {
            // State is cleared before the callback runs, so the callback can start a new move
            // without that move being wiped.
            ArgCallback callback = m_callback;
            object arg = m_arg;
            m_moving = false;
            m_callback = null;
            m_arg = null;
            if (callback != null)
            {
                callback(arg);
            }
        }
    }
}
