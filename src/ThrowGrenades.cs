/*
 * Handles a tap on a throwable item button. It checks that the button is enabled and that stock is
 * left, then takes one item and loads its use data. It then spawns a fire bomb at the main camera
 * and throws it at the current sight point.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 道具栏投掷按钮(item_1 火箭筒 / item_2 手雷), 分别在第7关和第3关通过后解锁.
/// 点击时用掉一个道具(m_itemID), 从主角手上向准星所指的点扔出燃烧弹(FireBomb), 伤害取 item_use 表该道具的数据.
/// </summary>
public class ThrowGrenades : BattleButton, IPointerClickHandler
{
    public int m_itemID = (int)GameDefine.itemIDs.E_Grenades;        //道具 ID(items / item_use 表)
    public float m_flyTime = 0.9f;    //飞行时间

    public void OnPointerClick(PointerEventData eventData)
    {
        int num = ItemManager.instance.getItemNumById(m_itemID);
        if (!m_isEnable || num <= 0)
        {
            // Nothing is spent when the inherited m_isEnable is false or the held count is zero or
            // below.
            return;
        }
        // The item is deducted before the bomb is created.
        ItemManager.instance.SetItemNum(m_itemID, num - 1);
        ItemUseData data = new ItemUseData();
        data.LoadDataById(m_itemID.ToString());

        // 第一人称: 手就在镜头处
        GameObject hand = Camera.main.gameObject;
        GameObject bomb = ResoucesLoading.Instance.Instantiate(ResoucesLoading.FIREBOMB, hand.transform.position, hand.transform.rotation);
        FireBomb fireBomb = bomb.GetComponent<FireBomb>();
        fireBomb.initFireBomb(hand, DamageInfo.DamageType.PlayerExplosion, data, m_flyTime);
        // The target point is requested through the GETSIGHTPOINT global event at the moment of
        // the throw.
        fireBomb.ThrowFireBomb(vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT));
    }
}
