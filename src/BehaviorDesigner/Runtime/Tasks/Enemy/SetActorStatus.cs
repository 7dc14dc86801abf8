/*
 * On each update, casts the serialized integer m_status, which defaults to 1, to E_ENEMY_STATE,
 * assigns it to the model's State and succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
    class SetActorStatus : Action
    {
		[SerializeField]
		private int m_status = 1;
		
		private EnemyModel m_enemy;

		public override void OnAwake()
		{
			m_enemy = GetComponent<EnemyModel>();
		}
		
		public override TaskStatus OnUpdate()
		{
			m_enemy.State = (EnemyModel.E_ENEMY_STATE)m_status;
			return TaskStatus.Success;
		}
    }
}
