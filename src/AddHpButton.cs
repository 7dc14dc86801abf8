using UnityEngine;

/// <summary>
/// 道具栏加血按钮(item_3), 第8关通过后解锁.
/// </summary>
public class AddHpButton : BattleButton
{
}
