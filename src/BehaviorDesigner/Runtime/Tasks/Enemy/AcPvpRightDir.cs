using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcPvpRightDir : Action
    {
		private EnemyModel m_enemyModel;
		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}
		
		public override TaskStatus OnUpdate()
		{
            SharedInt m_currentCoverIndex = Owner.GetVariable("m_currentCoverIndex") as SharedInt;
            CoversManager.CoverPointEntry tmpCoverPoint = m_enemyModel.PveRoleData.m_team == EnemyModel.E_PVP_TEAM.Enemy ? 
					CoversManager.Instance.GetEnemyCover(m_currentCoverIndex.Value) : CoversManager.Instance.GetSelfCover(m_currentCoverIndex.Value);

			// The soldier faces opposite the cover's Y angle, so a cover at 30 degrees gives 210.
			// Only Y changes, X and Z are kept. The cover comes from the soldier's own team's list.
			float ang = tmpCoverPoint.targetTransform.localEulerAngles.y + 180;
			m_enemyModel.transform.localEulerAngles = new Vector3(m_enemyModel.transform.localEulerAngles.x, ang, m_enemyModel.transform.localEulerAngles.z);
			
			return TaskStatus.Success;
		}
    }
}
