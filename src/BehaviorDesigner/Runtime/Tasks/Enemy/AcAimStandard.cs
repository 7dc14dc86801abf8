/*
 * Action that keeps the enemy turned toward a shared aim target on the horizontal plane. OnStart
 * fills m_aimTarget from GameModeManager when it is empty and, in both cases, copies the target's
 * position into m_AimTargetV for ACWarnningUI and AcSprayVenom. Each OnUpdate then yaws the enemy
 * toward the target and returns Success.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAimStandard : Action
    {
        
        private SharedTransform m_target;
        private Transform m_head;
        private Transform m_slot;
        private Transform m_flashOwer;
        private Vector3 m_targetPos=Vector3.zero;
        private EnemyModel m_enemyModel;
        private SharedFloat m_r_aim;
        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
            m_head = m_enemyModel.HitPoint.transform;


            // The laser slot, the muzzle-flash owner and m_r_aim are set only when the model has a
            // LaserOwner.
            if (m_enemyModel.LaserOwner)
            {
                m_slot = m_enemyModel.LaserOwner.transform;
                m_flashOwer = m_enemyModel.MuzzleFlashOwer.transform;

                m_r_aim = Owner.GetVariable("m_r_aim") as SharedFloat;

            }


            m_target = Owner.GetVariable("m_aimTarget") as SharedTransform;

        }

        public override void OnStart()
        {
            ScanForTarget();
         }

        public override TaskStatus OnUpdate()
        {
            TurnToTarget();
            return TaskStatus.Success;
        }

        private void ScanForTarget()
        {
            // m_AimTargetV is written only here at start, so it stays a snapshot and does not
            // follow the target while OnUpdate runs.
            if (m_target.Value == null)
            {
                
                m_target.Value = GameModeManager.Instance.GetEnemyTarget(1, m_enemyModel.enemy_type, EnemyModel.E_PVP_TEAM.None);

                Owner.SetVariableValue("m_AimTargetV", m_target.Value.position);
            }
            else
            {
                Owner.SetVariableValue("m_AimTargetV", m_target.Value.position);
            }
            
        }

        private void TurnToTarget()
        {
            if (m_target != null)
            {
                m_targetPos = m_target.Value.position;
                // The height is flattened to the enemy's own so only yaw changes, e.g. a target at
                // (4, 3, 2) with the enemy at y 0 is looked at as (4, 0, 2).
                m_targetPos.y = transform.position.y;
                transform.LookAt(m_targetPos);
            }
            
        }

     

    }
}
