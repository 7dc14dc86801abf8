/*
 * Zombie action that writes a random attack id to m_attactId on each tick; Random.Range with int
 * arguments excludes its upper bound, so (1, 3) yields 1 or 2, which IsAttactIndex compares
 * against.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetAttactIndex : Action
    {
        int m_index;
        
        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {

            m_index = Random.Range(1, 3);
            Owner.SetVariableValue("m_attactId", m_index);
            return TaskStatus.Success; 
        }
    
    }
}
