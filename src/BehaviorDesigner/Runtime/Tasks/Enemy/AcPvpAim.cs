/*
 * Aims the agent at an enemy that GameModeManager picks when the task starts, and keeps that enemy
 * in the shared m_aimTarget. Each update rerolls the shared m_r_aim offset in [-0.3, 0.3], sends
 * an event to the model's m_namep, crossfades to the standing aim animation and turns the body
 * toward the target by yaw only. When the model has a laser owner, that slot aims at the target
 * shifted sideways by m_r_aim, while the muzzle flash owner aims straight at it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcPvpAim : Action
    {
		private EnemyModel m_enemyModel;
        private Animator m_animator;                                              
        private SharedTransform m_target;                               
        private Transform m_head;
        private Transform m_slot;
        private Transform m_flashOwer;
        private SharedFloat m_r_aim;
        public override void OnAwake()
        {
			m_enemyModel = GetComponent<EnemyModel>();
			m_animator = m_enemyModel.Animator;
			m_head = m_enemyModel.HitPoint.transform;

			// The slot, flash owner and m_r_aim are fetched only for models with a laser owner, so
			// TurnToTarget checks m_slot before it touches any of them.
			if(m_enemyModel.LaserOwner)
			{
				m_slot = m_enemyModel.LaserOwner.transform;
				m_flashOwer = m_enemyModel.MuzzleFlashOwer.transform;
				m_r_aim = Owner.GetVariable("m_r_aim") as SharedFloat;
			}
			
			m_target = Owner.GetVariable("m_aimTarget") as SharedTransform;
        }
		public override void OnStart()
		{	
			ScanForTarget();
		}
		public override TaskStatus OnUpdate()
		{	
			Owner.SetVariableValue("m_r_aim", Random.Range(-0.3f, 0.3f));
			PlayAim();
			TurnToTarget();
			return TaskStatus.Success;
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		private void PlayAim()
		{
			vp_TargetEvent<int>.Send ( m_enemyModel.m_namep, EventName.RPGANDGRENDALERT, 29, vp_TargetEventOptions.DontRequireReceiver );
			m_animator.CrossFade ( "BaseLayer.StandingAim", 0.1f );
		}

		/// <summary>
		/// 扫描目标
		/// </summary>
		private void ScanForTarget ()
		{
			// The team argument is E_PVP_TEAM.None. If the result is null, TurnToTarget skips
			// turning.
			m_target.Value = GameModeManager.Instance.GetEnemyTarget(1, m_enemyModel.enemy_type, EnemyModel.E_PVP_TEAM.None);
			Owner.SetVariableValue ( "m_aimTarget", m_target.Value );
		}

		/// <summary>
		/// 转向敌人
		/// </summary>
		private void TurnToTarget ()
		{	
			if ( m_target.Value != null )
			{
				// Zeroing Y on both points keeps the rotation a pure yaw. A target at (3,5,4) and
				// self at (0,0,0) give the direction (3,0,4).
				Vector3 targetPos = new Vector3(m_target.Value.position.x, 0, m_target.Value.position.z);
				Vector3 selfPos = new Vector3(transform.position.x, 0, transform.position.z);
				transform.rotation=Quaternion.LookRotation( targetPos -selfPos,Vector3.up);
				
				if(m_slot)
				{
					// Vector3.left scaled by m_r_aim moves the aim point along world X. An offset
					// of 0.2 aims 0.2 units toward -X.
					m_slot.LookAt( m_target.Value.position + Vector3.left * m_r_aim.Value );
					m_flashOwer.LookAt(m_target.Value.position);
				}
			}
		}
    }
}
