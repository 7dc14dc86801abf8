/*
 * Moves the agent to a neighbouring cover when the task starts. It steps m_currentCoverIndex one
 * place, frees the sub-position at the old index and claims one at the new index. The point is
 * shifted 0.8 units along the cover's rotation and published to m_nextPos, the shared
 * m_nextTarget, NextTarget and the global m_allNextTarget list. Each update runs right if the
 * index did not fall, otherwise left.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcSetPvpNextTarget : Action
    {
		private SharedVec3List m_allTarget;
		private SharedVec3List m_allNextTarget;
		private SharedVector3 m_nextTarget;
		private SharedInt m_currentCoverIndex;
		
		private EnemyModel m_enemyModel;
		private Animator m_animator;
		
		private float m_back_distance = 0.8f;//站立点向后移动距离
		private int m_preIndex;
		private string m_aniName;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
			m_animator = m_enemyModel.Animator;
			m_allNextTarget = BehaviorDesigner.Runtime.GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;
			m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
			m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
			m_currentCoverIndex = Owner.GetVariable("m_currentCoverIndex") as SharedInt;
		}

		public override void OnStart()
		{	
			GetNextTarget();
		}

		public override TaskStatus OnUpdate()
		{
			m_aniName = m_preIndex <= m_currentCoverIndex.Value ? "BaseLayer.RunRight":"BaseLayer.RunLeft";
			m_animator.CrossFade ( m_aniName, 0.1f );
			return TaskStatus.Success;
		}
		
		private void GetNextTarget ()
		{	
			//释放m_currentCoverIndex子点位
			m_preIndex = m_currentCoverIndex.Value;
			// The index changes here, but the release uses m_preIndex saved just above, so the old
			// cover is freed, not the new one.
			GetOtherTarget();
			CoversManager.Instance.ReleaseCoverSubPos (m_preIndex, m_enemyModel.PveRoleData.m_team, m_enemyModel.ID );

			//取当前子点位
			Vector3 nextTarget = CoversManager.Instance.UseCoverSubPos (m_currentCoverIndex.Value, m_enemyModel.PveRoleData.m_team, m_enemyModel.ID);
			//后移
			CoversManager.CoverPointEntry tmpCoverPoint = m_enemyModel.PveRoleData.m_team == EnemyModel.E_PVP_TEAM.Enemy ? 
					CoversManager.Instance.GetEnemyCover(m_currentCoverIndex.Value) : CoversManager.Instance.GetSelfCover (m_currentCoverIndex.Value);
			// Subtracting the rotated (0,0,-0.8) moves the point 0.8 along the cover's forward
			// axis. An unrotated cover at z=5 gives z=5.8.
			nextTarget -= tmpCoverPoint.targetTransform.rotation * (Vector3.back * m_back_distance);

			m_enemyModel.PveRoleData.m_nextPos = nextTarget;

			// The previous m_nextTarget is dropped from the global list before the new point is
			// added in its place.
			m_allNextTarget.Value.Remove (m_nextTarget.Value);
			m_allNextTarget.Value.Add (nextTarget);

			Owner.SetVariableValue ( "m_nextTarget", nextTarget );

			m_enemyModel.NextTarget = nextTarget;
		}
		
		
		private void GetOtherTarget ()
		{
			int count = CoversManager.Instance.GetCoverCount (m_enemyModel.PveRoleData.m_team);

			if (m_currentCoverIndex.Value == 0)
			{
				m_currentCoverIndex.Value += 1;
			}
			else if (m_currentCoverIndex.Value == count - 1)
			{
				m_currentCoverIndex.Value -= 1;
			}else
			{
				// An end index steps inward. An interior index steps down when Random.Range(0,100)
				// is below 50 and up otherwise, so the two directions are close to even odds.
				m_currentCoverIndex.Value = Random.Range(0,100) < 50?m_currentCoverIndex.Value - 1:m_currentCoverIndex.Value + 1;
			}
			
		}
    }
}
