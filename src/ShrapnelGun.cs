using UnityEngine;

/// <summary>
/// 破片枪: 挂在右手下的空物体(默认隐藏), 破片从手心发出.
/// </summary>
public class ShrapnelGun : MonoBehaviour
{
    /// <summary>
    /// 挂到(新的)右手后复位到手心.
    /// </summary>
    public void Init()
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }
}
