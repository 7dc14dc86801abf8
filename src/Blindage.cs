/// <summary>
/// 掩体上的一个站位: 掩体物体名, 所在层, 第几个站位, 是否已被占用(1 占用 0 空).
/// </summary>
public struct Blindage
{
    public string name;
    public int layer;
    public int point;
    public int blindage;
}
