/*
 * Drone action that advances m_nextTarget to the next point of m_allTarget and wraps from the last
 * point to the first. It also copies the chosen point to EnemyModel.NextTarget. With three points,
 * a current index of 2 moves to 0, and a current point not in the list also restarts at 0.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class SetFlyNextPoint : Action
    {
        private SharedVec3List m_allTarget;

        private SharedVector3 m_nextTarget;
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_enemyModel = GetComponent<EnemyModel>();


        }
        public override TaskStatus OnUpdate()
        {
            GetNextPoint();
            return TaskStatus.Success;

            
        }

        void GetNextPoint()
        {
            // IndexOf uses Vector3 equality and returns the first match, so identical points
            // always resolve to the earliest one.
            int index = m_allTarget.Value.IndexOf(m_nextTarget.Value);

            if (index==-1)
            {
                index = 0;
            }
            else
            {
                index = index < m_allTarget.Value.Count - 1 ? index + 1 : 0;
            }
            // Precondition: the list must hold at least one point, as index 0 is read even on a
            // restart.
            m_nextTarget.Value = m_allTarget.Value[index];
            Owner.SetVariableValue("m_nextTarget", m_nextTarget.Value);
            m_enemyModel.NextTarget = m_nextTarget.Value;
        }

       
    
    }
}
