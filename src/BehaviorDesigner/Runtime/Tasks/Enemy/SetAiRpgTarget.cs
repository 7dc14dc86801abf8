/*
 * Computes an aim point for a rocket-firing enemy and publishes it, with a cover index, for other
 * tasks. The point comes from a cover transform, or for type 29 from the enemy-target transform.
 * It is then shifted by (1,0,1) for two specific enemy types, or dropped to the target's height
 * for the rest. The task succeeds only when a cover transform was found.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiRpgTarget : BehaviorDesigner.Runtime.Tasks.Action
    {
        /// <summary>
        /// Index passed to GetEnemyTarget, both for the type 29 cover lookup and for the player
        /// lookup.
        /// </summary>
        [SerializeField]
        int m_head = 2;
        /// <summary>
        /// Kept between updates; when no cover is found the old value stays, but nothing is
        /// published.
        /// </summary>
        private Vector3 m_position;

        private EnemyModel m_enemyModel;
        public override void OnStart()
        {
            m_enemyModel = Owner.GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            var pm = CoversManager.Instance;
            Transform coverPos;
            if (m_enemyModel.enemy_type == 29)
            {
                // For type 29 this is the same lookup as player below, so the cover and the player
                // resolve alike.
                coverPos = GameModeManager.Instance.GetEnemyTarget(m_head, m_enemyModel.enemy_type);
            }
            else
            {
                coverPos = GameModeManager.Instance.GetCoverTagert(m_enemyModel.PveRoleData.m_team);
            }
            var player = GameModeManager.Instance.GetEnemyTarget(m_head, m_enemyModel.enemy_type);
            if (coverPos != null)
            {
                m_position = coverPos.position;
            }

            // 火箭姬第四和第五坐标都朝玩家 往一个方向偏移一点即可
            if ( m_enemyModel.enemy_type == (int)EnemyModel.ENEMYTYPE.WMGINLS_RO_P1_P4P5 )
            {
                // Example: a cover at (10,0,5) becomes (9,0,4) for this type and (11,0,6) for
                // WMGINLS_RO_P2_P6.
                m_position -= new Vector3( 1, 0, 1 );
            }
            else if (m_enemyModel.enemy_type == (int)EnemyModel.ENEMYTYPE.WMGINLS_RO_P2_P6 )
            {
                m_position += new Vector3(1, 0, 1);
            }
            else
            {
                //   掩体不在地面
                if (player)
                {
                    // Only y is replaced; x and z stay at the cover's position.
                    m_position.y = player.position.y;
                }
            }

            if (coverPos)
            {
                Owner.SetVariableValue("m_rpg_target", m_position);
                // Publishes the index one past the covers manager's current index.
                Owner.SetVariableValue("m_rpg_target_index", pm.curIndex + 1);
                return TaskStatus.SUCCESS;
            }

            return TaskStatus.FAILURE;
        }
        
    }
}
