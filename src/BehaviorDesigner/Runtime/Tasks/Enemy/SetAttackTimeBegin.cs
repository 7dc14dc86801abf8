/*
 * Uses the shared m_aniTime timer to wait one shot interval. It starts only when the timer is 0 or
 * less and fails otherwise.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAttackTimeBegin : BehaviorDesigner.Runtime.Tasks.Action
    {
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            var aniTime = (SharedFloat)Owner.GetVariable("m_aniTime");
            if (aniTime.Value <= 0)
            {
                // Example: a fire rate of 4 gives a deadline 0.25 seconds from now.
                float tmp = 1.0f / m_enemyModel.WeaponData.Weapon_fire_rate;
                Owner.SetVariableValue("m_aniTime", UnityEngine.Time.time + tmp);
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }
    }
}
