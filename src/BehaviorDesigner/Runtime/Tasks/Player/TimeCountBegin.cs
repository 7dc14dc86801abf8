/*
 * Arms the shared m_TimeCount countdown. When the value is 0 or below, it stores Time.time plus
 * m_TotalCountTime as the deadline and succeeds. While a deadline is pending it returns Running
 * until IsTimeCountEnd resets the value.
 */
using BehaviorDesigner.Runtime;
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class TimeCountBegin : Action
    {
		[SerializeField]
		private SharedFloat m_TotalCountTime;
		protected TaskStatus m_State;

		public override void OnAwake()
		{
		}

		public override TaskStatus OnUpdate()
		{
			SharedFloat tempTime = Owner.GetVariable("m_TimeCount") as SharedFloat;
			if (tempTime.Value <= 0)
			{
				base.Owner.SetVariableValue("m_TimeCount", m_TotalCountTime.Value+Time.time);
				m_State = TaskStatus.Success;
			}
			else
			{
				m_State = TaskStatus.Running;
			}
			return m_State;
		}
    }
}
