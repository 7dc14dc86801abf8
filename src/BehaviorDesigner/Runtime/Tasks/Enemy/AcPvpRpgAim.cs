/*
 * Each update stores a random offset between -0.3 and 0.3 in the shared m_r_aim variable,
 * crossfades the animator to the right-hand standing RPG aim state over 0.1 seconds and succeeds
 * at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcPvpRpgAim : Action
    {
		private EnemyModel m_enemyModel;
        private Animator m_animator;                                              

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
			m_animator = m_enemyModel.Animator;
		}
		
		public override TaskStatus OnUpdate()
		{	
			Owner.SetVariableValue("m_r_aim", Random.Range(-0.3f, 0.3f));
			RpgAim();

			return TaskStatus.Success;
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		private void RpgAim()
		{
			m_animator.CrossFade ( "BaseLayer.aim_stand_RPG_right", 0.1f );
		}
    }
}
