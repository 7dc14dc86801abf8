/*
 * Writes the inspector bool m_active into the behaviour variable named by m_variable and succeeds
 * at once.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/PVP")]
    public class AcSetVariable : Action
    {
		public bool m_active = false;
		public string m_variable = string.Empty;
		public override TaskStatus OnUpdate()
		{
			Owner.SetVariableValue (m_variable,m_active);
			return TaskStatus.Success;
		}
    }
}
