/*
 * On start, creates an enemy grenade at the right hand and initialises it with the hand, the
 * PartnerExplosion damage type, the first pve_items entry and the PartnerManager. Each update
 * reads the shared m_rpg_target and crossfades to the throw animation. Only a non-zero target
 * position lowers the grenade counts, sends the debug refresh when debug is on, and throws the
 * grenade.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcPvpThrowGrenade: Action
    {
		private Animator m_animator;  
		private Vector3 m_target;	
		
		private EnemyModel m_enemyModel;
		private Transform m_rhand;
		private Grenades m_gren;
		
		private PartnerManager m_partner;

		private SharedInt m_index;
		
		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
			m_animator = m_enemyModel.Animator;
			m_rhand = m_enemyModel.Rhand.transform;
			m_partner = GetComponent<PartnerManager>();
		}
		
		public override void OnStart()
		{	
			GameObject ren = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYGRENADE,m_rhand.position, Quaternion.Euler(0,0,0));
			m_gren = ren.GetComponent<Grenades>();
			m_gren.initGrenades(m_rhand.gameObject, DamageInfo.DamageType.PartnerExplosion,m_enemyModel.pve_items[0],m_partner);
		}
		
		public override TaskStatus OnUpdate()
		{	
			ScanForTarget();
			DoAttack();
			return TaskStatus.Success;
		}

		/// <summary>
		/// 扫描目标
		/// </summary>
		private void ScanForTarget ()
		{
			m_target = (Owner.GetVariable("m_rpg_target") as SharedVector3).Value;
		}
		
		/// <summary>
		/// 投掷手雷
		/// </summary>
		private void DoAttack()
		{
			m_animator.CrossFade ( "BaseLayer.FireGrenade", 0.1f );
			// A zero target position plays the throw animation but throws nothing and leaves the
			// counts unchanged.
			if(m_target !=Vector3.zero)
			{
				// Both counters drop by one, so the shared count stays in step with PveRoleData,
				// which AcSetPvpTarget uses to seed it.
				SharedInt m_grenadeCount = Owner.GetVariable("m_grenadeCount") as SharedInt;
				Owner.SetVariableValue("m_grenadeCount",m_grenadeCount.Value - 1);
				m_enemyModel.PveRoleData.m_grenadeCount -= 1;
                if (FunctionSwitch.m_isDebug)
                {
                    vp_GlobalEvent<PveRoleData>.Send(EventName.REFRESH_PVE_DEBUG, m_enemyModel.PveRoleData);

                }
                m_gren.ThrowGrenades(m_target);
				m_index = (Owner.GetVariable("m_rpg_target_index") as SharedInt);
			}
		}
    }
}
