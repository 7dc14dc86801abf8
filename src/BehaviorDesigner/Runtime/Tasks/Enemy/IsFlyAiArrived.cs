/*
 * Drone condition that succeeds when the enemy is within 0.5 units of the tree's m_nextTarget, the
 * point FlyMoveToPoint tweens toward, and fails otherwise. On every successful tick, not only the
 * first, it sends the guide-system EnemyArrive event with the enemy's guideId and marks the model
 * as arrived.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class IsFlyAiArrived : Conditional
    {
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {

            TaskStatus result;

            float dis = 0;

            SharedVector3 target = Owner.GetVariable("m_nextTarget") as SharedVector3;

            if (Utility3D.WithinRange(m_enemyModel.transform.position, target.Value, 0.5f, out dis))
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnemyArrive", m_enemyModel.guideId);
                if (!m_enemyModel.IsArrived)
                {
                    m_enemyModel.IsArrived = true;
                }


                result = TaskStatus.Success;
            }
            else
            {
                result = TaskStatus.Failure;
            }
            return result;
        }
    
    }
}
