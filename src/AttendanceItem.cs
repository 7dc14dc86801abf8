/*
 * Fills one cell of the monthly sign-in grid. The cell gets its board and icon sprites, its item
 * count and a VIP badge. It also gets a finished overlay that depends on the stored
 * "attendanceMonthDays" count. The cell's number is the numeric suffix of its object name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AttendanceItem : MonoBehaviour {

    private int m_itemNo;//该签到是第几个格子

    //根据奖励情况创建每一格的奖励
    public void CreateItemStatus(int itemID, int itemType, int itemCount, int isVipLevel)
    {
        Image itemImage = GetComponent<Image>();
        //此时itemImage是默认格子
        itemImage.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId((GameDefine.EN_ObjectType)itemType, itemID);
        //获取附加图片
        Image itemOtherImage = transform.Find("itemImage").GetComponent<Image>();
        itemOtherImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(itemID);
        //获取格子编号
        string m_itemNoString = transform.name;
        // For example, an object named "item_7" gives 7. int.Parse throws if the suffix is not
        // numeric.
        m_itemNoString = m_itemNoString.Substring(m_itemNoString.LastIndexOf("_") + 1);
        m_itemNo = int.Parse(m_itemNoString);
        //获取该格子数量       
        Text m_itemCountString = transform.Find("underBoard/Text").GetComponent<Text>();
        m_itemCountString.text = itemCount.ToString();
        //获取该格子是否为vip奖励
        if (isVipLevel == -1)
        {
            transform.Find("vipDouble").gameObject.SetActive(false);
        }

        //刷新领取状态
        //获取连续签到月份
        int monthDay = PlayerPrefs.GetInt("attendanceMonthDays");
        // With 5 stored days, cells 6 and beyond hide the overlay, and cells 1 to 5 keep the
        // prefab's overlay state.
        if (m_itemNo > monthDay)
        {
            transform.Find("finishPanel").gameObject.SetActive(false);
        }
    }

    public void finishStatus()
    {
        // Shows the overlay again, for example once the cell's day is signed.
        transform.Find("finishPanel").gameObject.SetActive(true);
    }

}
