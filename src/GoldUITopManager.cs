/*
 * Gives the gold icon's position as the target for flying coins. On GOLDEFFECTADD it adds the
 * amount through BattleUIManager and shows the new total.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 黄金模式顶部金币栏：掉落的金币飞向金币图标, 飞到后(GOLDEFFECTADD)记入本场金币并显示在 Gold/num 上。
/// </summary>
public class GoldUITopManager : MonoBehaviour
{
    void Awake()
    {
        vp_GlobalEvent<int>.Register(EventName.GOLDEFFECTADD, GoldAdd);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.GOLDEFFECTADD, GoldAdd);
    }

    public Vector3 GetGoldposition()
    {
        return transform.Find("Gold/icon").position;
    }

    void GoldAdd(int num)
    {
        BattleUIManager.Instance.GoldChange(num);
        // Shows the total read back from BattleUIManager, not the amount from this event.
        transform.Find("Gold/num").GetComponent<Text>().text = BattleUIManager.Instance.GetGoldNum().ToString();
    }
}
