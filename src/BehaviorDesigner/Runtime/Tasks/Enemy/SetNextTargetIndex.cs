/*
 * Zombie action that records CoversManager.curIndex into m_nextTargetIndex and succeeds;
 * IsCanAttack compares against it later and SetMoveNextTarget uses it to choose a slot block.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetNextTargetIndex : Action
    {
        

        public override void OnAwake()
        {
            
            
        }

        public override TaskStatus OnUpdate()
        {

            CoversManager coversManager = CoversManager.Instance;
            

            Owner.SetVariableValue("m_nextTargetIndex", coversManager.curIndex);

            return TaskStatus.Success;
        }
    
    }
}
