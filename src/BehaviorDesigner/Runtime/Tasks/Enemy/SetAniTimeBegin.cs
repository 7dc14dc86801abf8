/*
 * Starts the animation timer. When m_aniTime is 0 or less it becomes Time.time plus the configured
 * seconds and the task succeeds; otherwise it fails and the running deadline stays.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAniTimeBegin : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private float m_aniTime;
        public override TaskStatus OnUpdate()
        {
            var aniTime = (SharedFloat)Owner.GetVariable("m_aniTime");
            if (aniTime.Value <= 0)
            {
                float tmp = m_aniTime;
                Owner.SetVariableValue("m_aniTime", UnityEngine.Time.time + tmp);
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }
    }
}
