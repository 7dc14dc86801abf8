/*
 * Succeeds when the SharedBool behaviour variable named by m_variable is true and fails when it is
 * false.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/PVP")]
    public class IsVariableTrue : Conditional
    {
		public string m_variable = string.Empty;
		public override TaskStatus OnUpdate()
		{
			SharedBool isActive = Owner.GetVariable(m_variable) as SharedBool;
			return isActive.Value ? TaskStatus.Success : TaskStatus.Failure;
		}
    }
}
