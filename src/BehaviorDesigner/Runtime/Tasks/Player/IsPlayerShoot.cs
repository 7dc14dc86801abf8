/*
 * Reports the global PlayerDataManager shoot flag: Success while m_IsPlayerShoot is set, Failure
 * otherwise, and never Running.
 */
using System;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsPlayerShoot : Action
    {
		private TaskStatus m_State;

		public override TaskStatus OnUpdate()
		{
			if (PlayerDataManager.GetInstance().m_IsPlayerShoot)
			{
				m_State = TaskStatus.Success;
			}
			else
			{
				m_State = TaskStatus.Failure;
			}
			return m_State;
		}
    }
}
