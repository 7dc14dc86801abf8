using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一次技能释放的数据: 释放点, 目标列表, 目标位置, 持续时间, 特效预制体名.
/// </summary>
public class SkillInfo
{
    public Transform m_ReleaseTransform;
    public List<Transform> m_TargetTraList = new List<Transform>();
    public Vector3 m_tarPosition;
    public float m_skill_duration;
    public string mres_prefab_name = string.Empty;
}
