/*
 * Overrides OnUpdate directly, bypassing ChechCondition, to test arrival at the tree's shared
 * m_nextTarget vector. On arrival it disables the NavMeshAgent and clears the role's m_IsArrived
 * flag before succeeding.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsRoleArrived : BaseConditional
    {
        public override TaskStatus OnUpdate()
		{
			SharedVector3 temTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
			if (m_RoleBehave.CheckIsArrived(temTarget.Value))
			{
				m_State = TaskStatus.Success;
				SetNavAgendEnable(false);
				m_RoleBehave.m_IsArrived = false;
			}
			else
			{
				m_State = TaskStatus.Failure;
			}
			return m_State;
        }
    }
}
