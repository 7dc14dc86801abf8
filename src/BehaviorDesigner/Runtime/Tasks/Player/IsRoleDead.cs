/*
 * Succeeds when the role reports death, then disables its NavMeshAgent and resets the role's
 * m_IsDead to false; otherwise it fails.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
	[TaskCategory("Role")]
	public class IsRoleDead : BaseConditional
	{
		public override TaskStatus ChechCondition()
		{
			if (m_RoleBehave.GetIsDead())
			{
				m_State = TaskStatus.Success;
				SetNavAgendEnable(false);
				m_RoleBehave.m_IsDead = false;
			}
			else
			{
				m_State = TaskStatus.Failure;
			}
			return m_State;
		}
	}
}
