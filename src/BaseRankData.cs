/// <summary>
/// 基地战斗记录的排序项（PVP_PublicMethod.SelectSort 按战斗ID从大到小排）。
/// </summary>
public class BaseRankData
{
    public int m_battleID;
}
