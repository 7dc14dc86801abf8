using UnityEngine;

/// <summary>
/// 道具栏投掷按钮(item_1 火箭筒 / item_2 手雷), 分别在第7关和第3关通过后解锁.
/// </summary>
public class ThrowGrenades : BattleButton
{
}
