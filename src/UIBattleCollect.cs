/*
 * Gives the world position of the Item/icon child, the target that collected pickups fly to.
 */
using UnityEngine;

/// <summary>
/// 战斗中的收集活动面板：掉落的收集物飞向物品图标。
/// </summary>
public class UIBattleCollect : MonoBehaviour
{
    public Vector3 GetItemposition()
    {
        return transform.Find("Item/icon").position;
    }
}
