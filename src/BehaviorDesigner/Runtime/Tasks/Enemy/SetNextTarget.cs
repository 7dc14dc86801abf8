/*
 * Zombie action that copies the targetPosition of CoversManager's current item into m_nextTarget
 * on each tick and always succeeds; unlike SetMoveNextTarget it uses the cover point itself, not
 * an offset slot.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetNextTarget : Action
    {
        private CoversManager m_coversManager;
        public override void OnAwake()
        {
 
        }

        public override TaskStatus OnUpdate()
        {

            m_coversManager = CoversManager.Instance;
            Vector3 nextTarget = m_coversManager.getCurItem().targetPosition;
            Owner.SetVariableValue("m_nextTarget", nextTarget);
            return TaskStatus.Success;
        }
    
    }
}
