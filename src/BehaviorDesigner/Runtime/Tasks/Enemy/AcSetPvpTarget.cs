/*
 * Sets up an agent's PVP state and its first cover target. OnStart clears the owner's m_allTarget
 * and m_allTargetDic and sets m_currentCoverIndex to -1. It also seeds the shared values: bullets
 * from the magazine size, grenade and RPG counts from PveRoleData, zero timers, m_spawn true and
 * the other state flags false. OnUpdate fails until the model is Loaded. After that it fills the
 * dictionary with one shifted point per cover, claims a sub-position on a random empty cover,
 * publishes it as the next target and enables the animator.
 */
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{

    [TaskCategory("Enemy/PVP")]
    public class AcSetPvpTarget : Action
    {
		private SharedDicVec3 m_dicVec3;
		private SharedVec3List m_allTarget;
		private SharedVec3List m_allNextTarget;
		private SharedInt m_currentCoverIndex;
		private SharedBool m_spawn;
		
		private object m_grenadeItem;
		private object m_rpgItem;
		private EnemyModel m_enemyModel;
		private List<Vector3> newSel;

		/// <summary>
		/// This is the number of dictionary entries added per cover. At 1, each cover adds one
		/// point, with point index 0.
		/// </summary>
		private int m_blindCount = 1;
		private float m_back_distance = 0.8f;//站立点向后移动距离

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override void OnStart()
		{	
			m_allNextTarget = BehaviorDesigner.Runtime.GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;
			m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
			m_allTarget.Value.Clear();
			m_dicVec3 = Owner.GetVariable("m_allTargetDic") as SharedDicVec3;
			m_dicVec3.Value.Clear();
			m_currentCoverIndex = Owner.GetVariable("m_currentCoverIndex") as SharedInt;
			// -1 means no cover yet, so GetOtherTarget picks a random empty cover instead of
			// stepping to a neighbour.
			m_currentCoverIndex.Value = -1;

			Owner.SetVariableValue("m_aiState",0);
			// Current and total bullets both start at one full magazine.
			Owner.SetVariableValue("m_currentBulletCount",(int)(float)m_enemyModel.WeaponData.Weapon_magazine_size);
			Owner.SetVariableValue("m_totalBulletCount",(int)(float)m_enemyModel.WeaponData.Weapon_magazine_size);
			Owner.SetVariableValue("m_grenadeCount",(int)m_enemyModel.PveRoleData.m_grenadeCount);
			Owner.SetVariableValue("m_rpgCount",(int)m_enemyModel.PveRoleData.m_rpgCount);
			Owner.SetVariableValue("m_aiTime",0f);
			Owner.SetVariableValue("m_cdTime",0f);
			Owner.SetVariableValue("m_aniTime",0f);
			Owner.SetVariableValue("m_spawn",true);
			Owner.SetVariableValue ("m_rpging",false);
			Owner.SetVariableValue ("m_grenadeing",false);
			Owner.SetVariableValue ("m_running",false);
			Owner.SetVariableValue ("m_reviving",false);
			Owner.SetVariableValue ("m_dead",false);
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus status = TaskStatus.Failure;
			// Until the model is Loaded, the task returns Failure and leaves the targets and the
			// animator untouched.
			if (m_enemyModel.Loaded)
			{
				GetAllTarget();
				GetNextTarget();

				m_enemyModel.Animator.enabled = true;
				status = TaskStatus.Success;
			}
			else
			{
				status = TaskStatus.Failure;
			}
			return status;
		}

		/// <summary>
		/// 初始化点位
		/// </summary>
		private void GetAllTarget()
		{
			// The points are built only while m_allTarget is empty, and OnStart clears m_allTarget
			// each time the task starts.
			if (m_allTarget.Value.Count == 0)
			{
				string[] attack_pos = m_enemyModel.attack_pos;
				for(int i = 0;i < attack_pos.Length;i ++)
				{
					// This runs only for the index two before the end, storing the centre of cover
					// i-1. With 5 attack positions, i=3 stores cover 2.
					if ( i > 0 && i == attack_pos.Length - 2 )
					{
						//做缓存，获取上一次的点位;肯定是空的,此处防止空点算法出错
						Vector3 lastTarget =  CoversManager.Instance.GetCoverCenterPointByIndex(i - 1, m_enemyModel.PveRoleData.m_team );
						Owner.SetVariableValue ( "m_lastTarget", lastTarget );
					}

					// The name is barrierAI_ followed by the attack position entry, so entry 3
					// gives barrierAI_3.
					string coverPoint = Base.StringUtility.SafeFormat("{0}{1}" , "barrierAI_" , attack_pos[i]);
					//获取中心与子点
					CoversManager.CoverPointEntry tmpCoverPoint = m_enemyModel.PveRoleData.m_team == EnemyModel.E_PVP_TEAM.Enemy ? 
						CoversManager.Instance.GetEnemyCover (i) : CoversManager.Instance.GetSelfCover (i);

					for (int j = 0; j < m_blindCount; j ++)
					{
						// The cover centre gets the same 0.8 forward shift that the next target
						// gets.
						Vector3 tmpPoint =  tmpCoverPoint.centerPoint.pos - tmpCoverPoint.targetTransform.rotation * (Vector3.back * m_back_distance);

						Blindage blindage;
						blindage.name = coverPoint;
						blindage.layer = tmpCoverPoint.targetTransform.gameObject.layer;
						blindage.point = j;
						blindage.blindage = i;
						
						// Maps the shifted position to its cover index i, point j, layer and name.
						m_dicVec3.Value.Add(tmpPoint,blindage);
					}
				}
			}
		}

		/// <summary>
		/// 获取下个目标点
		/// </summary>
		private void GetNextTarget ()
		{
			GetOtherTarget();

			// 随机子站位
			Vector3 nextTarget = CoversManager.Instance.UseCoverSubPos (m_currentCoverIndex.Value, m_enemyModel.PveRoleData.m_team, m_enemyModel.ID);
			//后移
			CoversManager.CoverPointEntry tmpCoverPoint = m_enemyModel.PveRoleData.m_team == EnemyModel.E_PVP_TEAM.Enemy ? 
					CoversManager.Instance.GetEnemyCover(m_currentCoverIndex.Value) : CoversManager.Instance.GetSelfCover (m_currentCoverIndex.Value);
			// Subtracting the rotated (0,0,-0.8) moves the claimed point 0.8 along the cover's
			// forward axis.
			nextTarget -= tmpCoverPoint.targetTransform.rotation * (Vector3.back * m_back_distance);

			m_enemyModel.PveRoleData.m_nextPos = nextTarget;
			Owner.SetVariableValue ( "m_nextTarget", nextTarget );
			
			// Removing the point first means this add does not list it a second time.
			m_allNextTarget.Value.Remove(nextTarget);
			m_allNextTarget.Value.Add(nextTarget);

			m_enemyModel.NextTarget = nextTarget;

		}
		
		
		private void GetOtherTarget ()
		{
			if (m_currentCoverIndex.Value == -1)
			{
				// On the first run the task takes a random empty cover of the agent's team.
				m_currentCoverIndex.Value = CoversManager.Instance.GetRandomEmptyCoverIndex(m_enemyModel.PveRoleData.m_team);
			}else
			{		
				int count = CoversManager.Instance.GetCoverCount(m_enemyModel.PveRoleData.m_team);

				if (m_currentCoverIndex.Value == 0)
				{
					m_currentCoverIndex.Value += 1;
				}
				else if (m_currentCoverIndex.Value == count - 1)
				{
					m_currentCoverIndex.Value -= 1;
				}else
				{
					// Next(0,2) returns 0 or 1, moving the index up on 0 and down on 1, while an
					// end index always steps inward.
					System.Random random = new System.Random();
					int next = random.Next(0, 2);
					if(next == 0)
					{
						m_currentCoverIndex.Value += 1;
					}else
					{
						m_currentCoverIndex.Value -= 1;
					}
				}
			}
		}
    }
}
