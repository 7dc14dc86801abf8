/*
 * Runs the agent to the shared m_nextTarget with the nav agent, returning Failure while it travels
 * and Success within 0.5 units. OnStart starts a move only when the model is Loaded and distance
 * is below 0.1; both awake and each arrival reset distance to 0. On arrival the task clears
 * m_spawn, sends a guide arrival event with guideId, stops the agent and snaps it exactly onto the
 * target.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class AcPvpRunning : Action
    {
		private EnemyModel m_enemyModel;
		private SharedVector3 m_nextTarget;
		private SharedBool m_spawn;
		
		private float distance;
		public float moveSpeed;
		
		public override void OnAwake()
		{
			base.OnAwake();
			m_enemyModel = GetComponent<EnemyModel>();
			m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
			m_spawn = Owner.GetVariable("m_spawn") as SharedBool;
			distance = 0;
		}
		
		public override void OnStart()
		{	
			if(m_enemyModel.Loaded && distance < 0.1f)
			{
				Vector3 nextTargetPostion = m_nextTarget.Value;
				distance = Vector3.Distance(m_enemyModel.transform.position,nextTargetPostion);
				m_enemyModel.MoveByNavAgent(m_nextTarget.Value,moveSpeed);
			}
		}
		
		public override TaskStatus OnUpdate()
		{
			if(DistanceUtility.DistanceIsLess(m_enemyModel.transform.position,m_nextTarget.Value,0.5f))
			{
				if(m_spawn.Value)
				{
					m_spawn.Value = false;
				}

				vp_GlobalEvent<string,string>.Send("GuideSystemEventName","EnemyArrive",m_enemyModel.guideId);
				m_enemyModel.StopNavAgent();
				m_enemyModel.transform.position = m_nextTarget.Value;
				distance = 0;
				return TaskStatus.Success;
			}else
			{
				if(m_spawn.Value)
				{
					Vector3 dir = m_nextTarget.Value - m_enemyModel.transform.position;
					// During the spawn run the body turns toward the target. A factor of
					// 10*deltaTime covers about 0.17 of the remaining turn per frame at 60 fps.
					m_enemyModel.transform.rotation = Quaternion.Lerp(m_enemyModel.transform.rotation,Quaternion.LookRotation(dir),10f * Time.deltaTime);
				}else
				{
					// Outside the spawn run the yaw is held at 270 while X and Z stay as they are.
					m_enemyModel.transform.localEulerAngles = new Vector3(m_enemyModel.transform.localEulerAngles.x, 270, m_enemyModel.transform.localEulerAngles.z);
				}
			}
			return TaskStatus.Failure;
		}
    }
}
