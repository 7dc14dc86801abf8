/// <summary>
/// 关卡评分(1~3星): 通关1星, 剩余血量过半加1星, 全歼敌人加1星; 通关时上报给数据统计.
/// </summary>
public class LevelEvaluating
{
    private static LevelEvaluating m_instance;
    public static LevelEvaluating Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new LevelEvaluating();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Always between 1 and 3; e.g. exactly 50% HP left with enemies alive gives 2, since the test
    /// is inclusive.
    /// </summary>
    public int GetStar()
    {
        int star = 1;
        if (GameStatistics.GetHpPercent() >= 50)
        {
            star++;
        }
        if (GameStatistics.GetKillAllEnemy())
        {
            star++;
        }
        return star;
    }

    public void SendLeveltoSDK()
    {
        // The star count is recomputed from current statistics at send time.
        DataReportManager.instance.LevelAction((int)GlobalLevelData.Instance.levelNum, GetStar());
    }
}
