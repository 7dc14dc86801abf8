/*
 * Starts the running teammate's AI: in Start it takes a cached external behavior for the
 * PathManager's m_EnemyType, assigns it to the tree, then enables the tree.
 */
using BehaviorDesigner.Runtime;

/// <summary>
/// 玩家一方的跑动角色(挂在角色上供行为树读取), 行为同 BaseEnemy.
/// 场景里的角色带着路径(PathManager)、导航和行为树; 开场时装上路径所给类型(m_EnemyType, 玩家一方)的行为树并启动.
/// </summary>
public class RoleBehave : BaseEnemy
{
    void Start()
    {
        BehaviorTree tree = GetComponent<BehaviorTree>();
        tree.ExternalBehavior = AIBehaviorTreeCache.Instance.Get(GetComponent<PathManager>().m_EnemyType);
        tree.EnableBehavior();
    }
}
