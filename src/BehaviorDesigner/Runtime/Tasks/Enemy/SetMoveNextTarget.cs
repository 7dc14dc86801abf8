/*
 * Zombie action that picks a random approach slot at the current cover and writes it to
 * m_nextTarget. With m_blindCount 9 and m_nextTargetIndex 2, Random.Range(0, 9) gives 0 to 8, so
 * the index is 18 to 26. Those are the nine points SetAiBlindageAllTarget stored for cover 2.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetMoveNextTarget : Action
    {
        private SharedVec3List m_allBlindageTarget;

        private Vector3 m_nextTarget;
        private SharedInt m_nextTargetIndex;
        private SharedInt m_blindCount = 0;
        public override void OnAwake()
        {
            m_allBlindageTarget = Owner.GetVariable("m_allBlindageTarget") as SharedVec3List;
            m_nextTargetIndex = Owner.GetVariable("m_nextTargetIndex") as SharedInt;
            m_blindCount = Owner.GetVariable("m_blindCount") as SharedInt;
        }
        public override TaskStatus OnUpdate()
        {
            GetNextTarget();

            return TaskStatus.Success;
        }

        void GetNextTarget()
        {
            int num = Random.Range(0, m_blindCount.Value);
            int index = m_nextTargetIndex.Value * m_blindCount.Value + num;
            m_nextTarget = m_allBlindageTarget.Value[index];
            Owner.SetVariableValue("m_nextTarget", m_nextTarget);
        }


    }
}
