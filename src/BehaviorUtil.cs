/// <summary>
/// 行为树相关的公共处理.
/// </summary>
public static class BehaviorUtil
{
    /// <summary>
    /// 角色死亡后的行为树收尾: 停掉行为树和导航; 在 PVE/PVP 里让出它占着的掩体站位.
    /// (自爆僵尸死亡时不走这里, 它的行为树还要引爆.)
    /// </summary>
    public static void DeadHand(EnemyModel _enemy)
    {
        // The tree is disabled only when one is present, but the nav agent is stopped either way.
        if (_enemy.BehaviorTree != null)
        {
            _enemy.BehaviorTree.DisableBehavior();
        }
        _enemy.StopNavAgent();
        CoversManager cm = CoversManager.Instance;
        // Covers are released only when a CoversManager exists and the enemy belongs to a PVP
        // team.
        if (cm != null && _enemy.PveRoleData != null && _enemy.PveRoleData.m_team != EnemyModel.E_PVP_TEAM.None)
        {
            EnemyModel.E_PVP_TEAM team = _enemy.PveRoleData.m_team;
            // Every cover index of that team is passed this enemy's ID, so whichever slot it held
            // is included.
            for (int i = 0; i < cm.GetCoverCount(team); i++)
            {
                cm.ReleaseCoverSubPos(i, team, _enemy.ID);
            }
        }
    }
}
