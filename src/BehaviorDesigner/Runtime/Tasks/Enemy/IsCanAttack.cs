/*
 * Condition that succeeds while the tree's m_nextTargetIndex, recorded by SetNextTargetIndex,
 * still equals CoversManager.curIndex, and fails once curIndex differs from it.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class IsCanAttack : Conditional
    {

        private SharedInt m_nextTargetIndex;

        public override TaskStatus OnUpdate()
        {

            TaskStatus result;
            CoversManager coversManager = CoversManager.Instance;
            m_nextTargetIndex = Owner.GetVariable("m_nextTargetIndex") as SharedInt;
            if (m_nextTargetIndex.Value == coversManager.curIndex)
            {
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
