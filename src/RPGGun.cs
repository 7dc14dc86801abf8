using UnityEngine;

/// <summary>
/// 敌人手上的火箭筒模型(items/RPG_Gun). 第一个子物体是装着的火箭弹.
/// </summary>
public class RPGGun : MonoBehaviour
{
    /// <summary>
    /// 复活中的士兵不拿火箭筒: 收起并还给对象池.
    /// </summary>
    public void RPGDestoryByCustom()
    {
        gameObject.SetActive(false);
        ResoucesLoading.Instance.Remove(transform);
    }
}
