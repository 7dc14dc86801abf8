using UnityEngine;

namespace RoleManager
{
    /// <summary>
    /// 能被当作攻击目标的角色(敌人, 伙伴, 玩家): 取受击点, 类型和实例ID.
    /// </summary>
    public interface IGetRoleData
    {
        /// <summary>受击点: head 1 头部, 2 胸口, 其它取根节点.</summary>
        Transform GetAttackTrans(int head);
        /// <summary>玩家为 PLAYER(0).</summary>
        EnemyModel.E_ENEMY_TYPE GetEnemyType();
        string GetId();
    }
}
