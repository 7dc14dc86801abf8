/*
 * A plain pickup record that starts as id -1 with count 0 until it is filled in.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 战斗中掉落的一种道具及其数量.
/// </summary>
public class DropItem
{
    public int itemId = -1;
    public ObscuredInt itemCount = 0;
}
