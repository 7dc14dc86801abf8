using UnityEngine;

/// <summary>
/// 活动页的基类：每种活动类型（m_modeID，对应 UDAct.m_mode）一个页面，子类在 Awake 里找自己的节点。
/// </summary>
public class UIActMode : MonoBehaviour
{
    public int m_modeID;
    protected Transform m_trans;

    public virtual void Awake()
    {
        m_trans = transform;
    }
}
