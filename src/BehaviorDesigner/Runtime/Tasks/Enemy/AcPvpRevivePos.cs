/*
 * Teleports the agent to the shared m_nextTarget, resets its Euler angles to zero and succeeds in
 * the same tick.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcPvpRevivePos : Action
    {
		private Transform m_transform;
		private SharedVector3 m_nextTarget;

		public override void OnAwake()
		{
			m_transform = transform;
			m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
		}
		
		public override TaskStatus OnUpdate()
		{
			m_transform.position = m_nextTarget.Value;
			m_transform.eulerAngles = Vector3.zero;
			return TaskStatus.Success;
		}
    }
}
