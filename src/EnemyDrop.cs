/*
 * Holds the drop list for one pooled enemy. On SET_DROP_ITEM it rebuilds the list from the drop
 * table row for the model's enemy_ID. On NOTIFY_DROP it passes every entry to DropItemDataManger,
 * spawns a GoldEffectIn2D coin for gold entries, and announces other entries with DROPITEM. Both
 * events are registered on the EnemyModel, so an EnemyModel must be on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人的掉落（放在敌人模型上，与 EnemyModel 同在）：出场时(SET_DROP_ITEM)按掉落表 drop 定下这个敌人掉什么(以敌人ID为行, drop_ID/drop_num 为 '|' 分隔的
/// 掉落物ID和数量)；被玩家击杀时(NOTIFY_DROP)掉出来：都记入本场掉落(DropItemDataManger)，金币(99999)变成飞向金币栏的
/// 金币(GoldEffectIn2D)，钻石和道具提示获得(DROPITEM)。
/// </summary>
public class EnemyDrop : MonoBehaviour
{
    EnemyModel m_model;
    List<DropItem> m_dropItems = new List<DropItem>();

    void Awake()
    {
        m_model = GetComponent<EnemyModel>();
        vp_TargetEvent.Register(m_model, EventName.SET_DROP_ITEM, SetDropItem);
        vp_TargetEvent<int, DamageInfo>.Register(m_model, EventName.NOTIFY_DROP, NotifyDrop);
    }

    void OnDestroy()
    {
        vp_TargetEvent.Unregister(m_model, EventName.SET_DROP_ITEM, SetDropItem);
        vp_TargetEvent<int, DamageInfo>.Unregister(m_model, EventName.NOTIFY_DROP, NotifyDrop);
    }

    /// <summary>
    /// 池里的模型会换成别的敌人, 所以每次出场重读; 表里没有这个敌人(-1)就什么都不掉
    /// </summary>
    void SetDropItem()
    {
        m_dropItems.Clear();
        CSVReader csv = ConfigManager.GetCsvData("drop");
        // The two arrays are read in parallel. Example: ids ["99999","1001"] with nums ["50","2"]
        // give 50 gold and two of item 1001.
        string[] ids = csv.getArrayById(m_model.enemy_ID, "drop_ID");
        string[] nums = csv.getArrayById(m_model.enemy_ID, "drop_num");
        for (int i = 0; i < ids.Length; i++)
        {
            // Entries equal to CSVReader.MISSING are skipped. Any other entry that is not a number
            // makes int.Parse throw.
            if (ids[i] == CSVReader.MISSING)
            {
                continue;
            }
            DropItem drop = new DropItem();
            drop.itemId = int.Parse(ids[i]);
            drop.itemCount = int.Parse(nums[i]);
            m_dropItems.Add(drop);
        }
    }

    void NotifyDrop(int iscrit, DamageInfo damage)
    {
        for (int i = 0; i < m_dropItems.Count; i++)
        {
            DropItem drop = m_dropItems[i];
            // The same DropItem objects are passed on every kill. DropItemDataManger stores copies
            // of item entries, so this list stays unchanged.
            DropItemDataManger.Instance.AddDropItem(drop);
            if (drop.itemId == (int)DropItemDataManger.EN_DropItemType.e_gold)
            {
                CreateGold(drop.itemCount);
            }
            else
            {
                vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, drop);
            }
        }
    }

    /// <summary>
    /// 金币出现在敌人在屏幕上的位置(界面相机下), 飞到金币栏后记入本场金币
    /// </summary>
    void CreateGold(int num)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        // The screen position from the main camera is mapped back into world space through the UI
        // camera, so the coin appears over the enemy.
        Vector3 pos = BattleUIManager.Instance.GetJoystickCamera().ScreenToWorldPoint(screenPos);
        GameObject gold = ResoucesLoading.Instance.Instantiate(ResoucesLoading.GOLDEFFECTIN2D, pos, Quaternion.identity);
        gold.transform.SetParent(BattleUIManager.Instance.JoyRoot, true);
        // The amount is sent before Init is called.
        vp_TargetEvent<int>.Send(gold, EventName.SETDATA, num);
        gold.GetComponent<GoldEffectIn2D>().Init();
    }
}
