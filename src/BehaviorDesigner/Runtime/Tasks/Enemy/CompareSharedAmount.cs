/*
 * Compares variable with compareTo, scaled by percent when percent is non-zero. With isLarger the
 * task succeeds when variable is above that threshold; otherwise it succeeds when variable is at
 * most the threshold. Variable 6, compareTo 10 and percent 0.5 give a threshold of 5, so isLarger
 * succeeds. OnReset zeroes the inputs.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class CompareSharedAmount : Conditional
    {
        public SharedInt variable;
        public SharedInt compareTo;
        public SharedFloat percent;
        public SharedBool isLarger;
		private EnemyModel m_enemyModel;

   
		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			if(isLarger.Value)
			{
				if(percent.Value !=0)
				{
					return variable.Value > compareTo.Value*percent.Value ? TaskStatus.Success : TaskStatus.Failure;
				}else
				{
					return variable.Value <= compareTo.Value ? TaskStatus.Failure : TaskStatus.Success;
				}
			}else
			{
				if(percent.Value !=0)
				{
					return variable.Value <= compareTo.Value*percent.Value ? TaskStatus.Success : TaskStatus.Failure;
				}else
				{
					return variable.Value > compareTo.Value ? TaskStatus.Failure : TaskStatus.Success;
				}
			}

		}
		
		public override void OnReset()
		{
			variable = 0;
			compareTo= 0;
			percent = 0;
			isLarger = false;
		}
    }
}
