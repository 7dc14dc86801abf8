/*
 * On each update, writes the inspector-chosen AIActType into the m_ActType behaviour variable and
 * succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
    public class SetActState : Action
    {
		[SerializeField]
		private GameDefine.AIActType m_ActStatus;
        
		public override TaskStatus OnUpdate()
		{
			Owner.SetVariableValue("m_ActType", m_ActStatus);
			
			return TaskStatus.Success;
		}
    }
}
