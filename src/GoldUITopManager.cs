using UnityEngine;

/// <summary>
/// 黄金模式顶部金币栏：掉落的金币飞向金币图标。
/// </summary>
public class GoldUITopManager : MonoBehaviour
{
    public Vector3 GetGoldposition()
    {
        return transform.Find("Gold/icon").position;
    }
}
