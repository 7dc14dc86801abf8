/*
 * Condition that succeeds when the tree's m_attactId equals the serialized m_index, and fails
 * otherwise; SetAttactIndex writes only 1 or 2, so other m_index values never match.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class IsAttactIndex : Conditional
    {
        [SerializeField]
        private int m_index;
        private SharedInt m_attactId;

        public override TaskStatus OnUpdate()
        {

            m_attactId = Owner.GetVariable("m_attactId") as SharedInt;
            if (m_index==m_attactId.Value)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;

            }


            
        }
    
    }
}
