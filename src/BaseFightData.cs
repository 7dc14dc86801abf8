using dataconfig;

/// <summary>
/// 防守方基地的战斗数据：难度系数、战力与防御加成（EnemyFactor 据此调整敌人）。
/// </summary>
public class BaseFightData
{
    public PVP_factor Factor;
    public float Power;
    public double DefendExtra;
}
