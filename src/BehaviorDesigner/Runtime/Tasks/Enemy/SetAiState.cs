/*
 * Switches m_aiState to the configured value after zeroing m_aiTime, m_aiRandom and m_aniTime.
 * Timer tasks only start while their value is 0 or less, so SetAiTimeBegin, SetAniTimeBegin and
 * SetAiRandom start fresh in the new state.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiState : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private int m_status;
        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_aiTime", 0.0f);
            Owner.SetVariableValue("m_aiRandom", 0.0f);
            Owner.SetVariableValue("m_aniTime", 0.0f);
            Owner.SetVariableValue("m_aiState", m_status);
            return TaskStatus.SUCCESS;
        }
    }
}
