/*
 * Treats the shared m_TimeCount as a deadline on Time.time. Once the clock reaches it, the task
 * resets the value to 0 and succeeds; otherwise it fails. The reset lets TimeCountBegin, which
 * arms only on values of 0 or below, start the next countdown.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
	[TaskCategory("Role")]
	public class IsTimeCountEnd : Conditional
	{
		private float m_TotalCountTime;
		protected TaskStatus m_State;

		public override void OnAwake()
		{
			base.Owner.SetVariableValue("m_TimeCount", m_TotalCountTime);
		}

		public override TaskStatus OnUpdate()
		{
			SharedFloat tempTime = Owner.GetVariable("m_TimeCount") as SharedFloat;
			if (Time.time >= tempTime.Value)
			{
				base.Owner.SetVariableValue("m_TimeCount", 0.0f);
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
