using UnityEngine;

/// <summary>
/// 场景里的炮位(cannons 下), m_tag 是关卡表 cannon_points 用的编号; 同物体上的 Cannon 是炮本身.
/// </summary>
public class SceneCannon : MonoBehaviour
{
    public int m_tag;
}
