/*
 * Draws a random value in 0..1 into m_aiRandom only while it is still 0. The value then stays
 * fixed until something such as SetAiState resets it to 0. The task always succeeds.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiRandom : BehaviorDesigner.Runtime.Tasks.Action
    {
        private SharedFloat m_aiRandom;
        public override void OnAwake()
        {
            m_aiRandom = (SharedFloat)Owner.GetVariable("m_aiRandom");
        }
        public override TaskStatus OnUpdate()
        {
            if (m_aiRandom.Value == 0)
            {
                float temp = UnityEngine.Random.Range(0, 1f);
                Owner.SetVariableValue("m_aiRandom", temp);
            }
            return TaskStatus.SUCCESS;
        }
    }
}
