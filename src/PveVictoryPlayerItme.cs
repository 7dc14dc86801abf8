/*
 * Fills one result row from a team member's data: name, kill and death counts, the MVP badge, and
 * an icon and count slot for each reward item.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PVE 胜利结算里的一名玩家：名字、击杀、死亡、MVP 标记和奖励。
/// </summary>
public class PveVictoryPlayerItme : MonoBehaviour
{
    public void Refresh(PveRoleData data, ObscuredString[] itemIds, ObscuredInt[] itemNums, bool isMvp)
    {
        transform.Find("Name").GetComponent<Text>().text = data.m_name;
        transform.Find("Kill").GetComponent<Text>().text = ((int)data.m_kill).ToString();
        transform.Find("Dead").GetComponent<Text>().text = ((int)data.m_dead).ToString();
        transform.Find("Mvp").gameObject.SetActive(isMvp);
        // A null itemIds shows no rewards; slots are found by index as Award/item0, item1 and so
        // on, so the prefab needs one slot per item.
        for (int i = 0; itemIds != null && i < itemIds.Length; i++)
        {
            Transform award = transform.Find("Award/item" + i);
            int id;
            // A non-numeric item ID becomes 0 for the icon lookup.
            int.TryParse((string)itemIds[i], out id);
            award.Find("icon").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfItemByItemId(id);
            // A missing count shows "x0".
            award.Find("num").GetComponent<Text>().text = "x" + (itemNums != null && i < itemNums.Length ? (int)itemNums[i] : 0);
        }
    }
}
