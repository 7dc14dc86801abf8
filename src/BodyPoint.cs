using UnityEngine;

/// <summary>
/// 身体命中点(胸口等躯干骨骼上的碰撞体). 命中时按身体防御计算; BodyPoint[0] 是胸口.
/// </summary>
public class BodyPoint : MonoBehaviour
{
    /// <summary>布娃娃的刚体(死亡时被弹飞), 旧版 Component.rigidbody 的写法</summary>
    public Rigidbody rigidbody
    {
        get { return GetComponent<Rigidbody>(); }
    }
}
