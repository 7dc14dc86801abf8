/*
 * Restores m_aiState from m_lastAiState and always succeeds; unlike SetAiState, it leaves the AI
 * and animation timers untouched.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiRevertState : BehaviorDesigner.Runtime.Tasks.Action
    {
        public override TaskStatus OnUpdate()
        {
            var lastState = (SharedInt)Owner.GetVariable("m_lastAiState");
            Owner.SetVariableValue("m_aiState", lastState.Value);
            return TaskStatus.SUCCESS;
        }
    }
}
