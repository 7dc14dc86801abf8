/*
 * Resets m_aiRandom to 0 at awake. Each update draws a value in [0, 1] only while the variable is
 * still 0, so one roll stays until something sets it back to 0.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class SetAiRandomZero : Action
    {
		private SharedFloat m_aiRandom;
    
		public override void OnAwake()
		{
			m_aiRandom = Owner.GetVariable("m_aiRandom") as SharedFloat;
			Owner.SetVariableValue("m_aiRandom",0f);
		}
		
		public override TaskStatus OnUpdate()
		{	
			if(m_aiRandom.Value == 0)
			{
				float r = Random.Range(0f, 1f);
				Owner.SetVariableValue("m_aiRandom",r);
			}
			return TaskStatus.Success;
		}
    }
}
