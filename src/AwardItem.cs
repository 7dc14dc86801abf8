/*
 * Fills one reward cell from an ObjectInfo: the frame sprite from type and ID, the item icon from
 * ID, and the amount as "x" plus the number cast to int, which needs children named "icon" and
 * "num".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 礼包界面里的一个奖励格子：底图、图标、数量。
/// </summary>
public class AwardItem : MonoBehaviour
{
    public void UpdateUI(GameDefine.ObjectInfo info)
    {
        GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(info.objectType, info.objectId);
        transform.Find("icon").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfItemByItemId(info.objectId);
        transform.Find("num").GetComponent<Text>().text = "x" + (int)info.objectNum;
    }
}
