/*
 * Starts the reload wait on m_aiTime, the same timer SetAiTimeBegin uses, with the weapon's reload
 * value taken as seconds. It succeeds when the timer was 0 or less and fails otherwise.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetChangeBulletTime : BehaviorDesigner.Runtime.Tasks.Action
    {
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            var aiTime = (SharedFloat)Owner.GetVariable("m_aiTime");
            if (aiTime.Value <= 0)
            {
                float temp = (float)m_enemyModel.WeaponData.Weapon_reload_speed;
                Owner.SetVariableValue("m_aiTime", UnityEngine.Time.time + temp);
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }

    }
}
