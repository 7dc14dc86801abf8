/*
 * Refills m_currentBulletCount to the weapon's magazine size and always succeeds;
 * SetAiAllTarget.OnStart sets the same value.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    class SetWeaponProperty : BehaviorDesigner.Runtime.Tasks.Action
    {
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_currentBulletCount", (int)m_enemyModel.WeaponData.Weapon_magazine_size);
            
            return TaskStatus.SUCCESS;
        }
    }
}
