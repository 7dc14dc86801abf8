/*
 * Starts the m_TimeCount timer. When it is 0 or less, the deadline becomes Time.time plus a random
 * time between m_lowTime and m_upperTime if both are positive, or plus m_time otherwise. The task
 * succeeds when it starts the timer and fails while one runs.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetRandomTime : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private float m_time;
        [SerializeField]
        private float m_lowTime;
        [SerializeField]
        private float m_upperTime;
        public override void OnAwake()
        {

        }
        public override TaskStatus OnUpdate()
        {
            var timecount = (SharedFloat)Owner.GetVariable("m_TimeCount");
            if (timecount.Value <= 0)
            {
                // Example: bounds 0 and 5 fall back to m_time, while bounds 2 and 5 at Time.time
                // 10 give a deadline between 12 and 15.
                if (m_lowTime > 0 && m_upperTime > 0)
                {
                    float temp = UnityEngine.Random.Range(m_lowTime, m_upperTime);
                    Owner.SetVariableValue("m_TimeCount", UnityEngine.Time.time + temp);
                }
                else
                {
                    float temp = m_time;
                    Owner.SetVariableValue("m_TimeCount", UnityEngine.Time.time + temp);
                }
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }
    }
}
