/// <summary>
/// 玩家一方的跑动角色(挂在角色上供行为树读取), 行为同 BaseEnemy.
/// </summary>
public class RoleBehave : BaseEnemy
{
}
