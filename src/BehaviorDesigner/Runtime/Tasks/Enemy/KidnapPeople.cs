/*
 * Kidnap action that turns the enemy toward the hit point of the hostage EnemyBornManager returns
 * for its Level_ID and succeeds, or fails when there is none. Unlike DelayKill it does not flatten
 * the height, so the enemy can tilt toward the hit point.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Kidnap")]
    public class KidnapPeople : Action
    {
        int m_kidnapID;
        public EnemyModel m_peopleTrans;

        EnemyModel m_enemyModel;
        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_peopleTrans = null;
        }
        public override TaskStatus OnUpdate()
        {
            m_peopleTrans = EnemyBornManager.Instance.GetPeople(m_enemyModel.Level_ID);
            if (m_peopleTrans != null)
            {
                m_enemyModel.transform.LookAt(m_peopleTrans.HitPoint.transform);
                return TaskStatus.Success;

            }
            else {

                return TaskStatus.Failure;
            }
        }
    }
}
