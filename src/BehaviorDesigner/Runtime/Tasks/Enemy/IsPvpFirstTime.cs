/*
 * Succeeds while the model's PveRoleData.m_isFirst flag is true and fails otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class IsPvpFirstTime : Conditional
    {
		private EnemyModel m_enemyModel;
		
		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}
		
		public override TaskStatus OnUpdate()
		{
			return m_enemyModel.PveRoleData.m_isFirst ? TaskStatus.Success : TaskStatus.Failure;
		}
    }
}
