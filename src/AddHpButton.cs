/*
 * Heals the player by using one medkit from the inventory when the slot is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 道具栏加血按钮(item_3), 第8关通过后解锁.
/// 点击时用掉一个医疗包(m_itemID), 按 item_use 表该道具的数值给玩家回血(不超过上限), 玩家身上放治疗特效.
/// </summary>
public class AddHpButton : BattleButton, IPointerClickHandler
{
    public int m_itemID = (int)GameDefine.itemIDs.E_Cure;        //医疗包(items / item_use 表)

    public void OnPointerClick(PointerEventData eventData)
    {
        int num = ItemManager.instance.getItemNumById(m_itemID);
        PlayerData player = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // Does nothing when the button is disabled, no medkits are left, or the player is already
        // dead.
        if (!m_isEnable || num <= 0 || player.Hero_CurHP <= 0)
        {
            return;
        }
        // The medkit is used up before the heal is worked out.
        ItemManager.instance.SetItemNum(m_itemID, num - 1);
        ItemUseData data = new ItemUseData();
        data.LoadDataById(m_itemID.ToString());
        // The heal is a random roll between the item's lower and upper values, capped at max HP;
        // for example, HP 80 with a roll of 30 and max 100 gives min(110, 100) = 100.
        player.Hero_CurHP = (int)Mathf.Min(player.Hero_CurHP + Random.Range(data.Item_damage_lower, data.Item_damage_upper), player.HeroData1.hero_total_HP);
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, player.Hero_CurHP);
        vp_GlobalEvent.Send(EventName.SKILLADDHPEFFECT);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Cure);
    }
}
