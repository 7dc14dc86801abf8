using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 碰撞体到其角色根物体的映射: 打中角色身上任何部位都能找回角色(EnemyModel/PlayerDamage 所在物体).
/// 换场景时清掉已销毁的; 对象池里留下的敌人模型(只在 Awake 时登记一次)下一场复用, 保留.
/// </summary>
public class ColliderCache : SingletonCS<ColliderCache>
{
    private Dictionary<GameObject, GameObject> m_roots = new Dictionary<GameObject, GameObject>();

    public void Add(GameObject collider, GameObject root)
    {
        m_roots[collider] = root;
    }

    public void Clear()
    {
        foreach (GameObject collider in new List<GameObject>(m_roots.Keys))
        {
            if (collider == null || m_roots[collider] == null)
            {
                m_roots.Remove(collider);
            }
        }
    }

    /// <summary>
    /// 碰撞体所属的角色根物体; 没登记过(或根已销毁)返回 null.
    /// </summary>
    public GameObject GetRoot(GameObject collider)
    {
        GameObject root;
        if (collider != null && m_roots.TryGetValue(collider, out root) && root != null)
        {
            return root;
        }
        return null;
    }

    /// <summary>
    /// 碰撞体所属的、接收伤害(DAMAGE 事件)的根物体. 只有受伤害的角色(敌人/人质/伙伴/玩家)才登记, 所以与 GetRoot 相同.
    /// </summary>
    public GameObject GetRootDamages(GameObject collider)
    {
        return GetRoot(collider);
    }
}
