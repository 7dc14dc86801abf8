/// <summary>
/// 武器的名字和战力（打点、租赁提示用）
/// </summary>
public struct ST_WEAPON
{
    public string Name;
    public float CE;
}
