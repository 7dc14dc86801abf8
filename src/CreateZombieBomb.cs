using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 僵尸喷出的毒液: 飞到目标点(PathHandle 回调 CreateBomb)后在那里留下一片燃烧的地面, 毒液本身回对象池.
/// </summary>
public class CreateZombieBomb : MonoBehaviour
{
    // 值类型: 调用方直接填字段, 不 new
    public struct BombInfo
    {
        public ObscuredString m_ID;     //喷毒者的 enemyAI_ID
        public Vector3 m_target;
    }

    public void CreateBomb(object arg)
    {
        BombInfo info = (BombInfo)arg;
        ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYFIREGROUND, info.m_target, Quaternion.identity);
        ResoucesLoading.Instance.Remove(transform);
    }
}
