/// <summary>
/// 物理层号与射线用的层掩码。
/// </summary>
public static class Layers
{
    /// <summary>
    /// Default is in every mask except PveRole, so objects left on the default layer are hit by
    /// those casts.
    /// </summary>
    public const int Default = 0;
    public const int Police = 8;   //玩家（警察）
    public const int Enemy = 9;    //敌人
    public const int People = 10;  //人质
    public const int Partner = 11; //伙伴
    public const int Blockers = 12; //掩体、场景遮挡

    /// <summary>
    /// Each mask sets one bit per layer number; PveRole is 1&lt;&lt;8 | 1&lt;&lt;11, which is 256 +
    /// 2048 = 2304.
    /// </summary>
    public static class Mask
    {
        /// <summary>PVE 中的己方：玩家与伙伴</summary>
        public const int PveRole = (1 << Police) | (1 << Partner);
        /// <summary>PVE 范围伤害：己方加掩体（掩体挡住伤害）</summary>
        public const int PveBlockers = PveRole | (1 << Blockers) | (1 << Default);
        /// <summary>自动瞄准：敌人与挡住视线的东西</summary>
        public const int AutoAim = (1 << Enemy) | (1 << Blockers) | (1 << Default);
        /// <summary>子弹：敌人、人质与挡住子弹的东西</summary>
        public const int BulletBlockers = (1 << Enemy) | (1 << People) | (1 << Blockers) | (1 << Default);
    }
}
