/*
 * Fills one prize cell's icon, name and count from a server prize record. The count is shown as x
 * followed by the number, so 3 becomes x3.
 */
using pvp;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 转盘活动的一个奖励格子。
/// </summary>
public class TurnActItem : MonoBehaviour
{
    public void UpdateItem(JackpotGoodsInfo data)
    {
        transform.Find("icon").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteByImgName(data.pic_id);
        transform.Find("name").GetComponent<Text>().text = data.goods_name;
        transform.Find("num").GetComponent<Text>().text = "x" + data.goods_num;
    }
}
