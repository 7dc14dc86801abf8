/*
 * Starts the cooldown timer m_cdTime with a random gap between the model's limits, held between 1
 * and 30 seconds. It succeeds when the timer was 0 or less and fails while a deadline is set.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetCdTimeBegin : BehaviorDesigner.Runtime.Tasks.Action
    {
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            var cdTime = (SharedFloat)Owner.GetVariable("m_cdTime");
            if (cdTime.Value <= 0)
            {
                // Example: limits 0.2 to 0.5 always give 1; a draw of 35 is cut to 30.
                float temp = Mathf.Max(UnityEngine.Random.Range(m_enemyModel.gap_lowerlimit, m_enemyModel.gap_upperlimit), 1f);
                // 最大不超过30秒
                temp = Mathf.Min(temp, 30f);
                Owner.SetVariableValue("m_cdTime", UnityEngine.Time.time + temp);
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }

    }
}
