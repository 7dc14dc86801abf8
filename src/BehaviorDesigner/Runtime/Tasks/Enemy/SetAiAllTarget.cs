/*
 * Builds an NPC's list of standing points behind covers and picks its next destination from them.
 * OnStart resets the NavMeshAgent and the AI state, ammo and timers, and empties the per-agent
 * m_allTarget list and m_allTargetDic map. OnUpdate waits until the model is loaded, fills the
 * points once and then picks a target. Chosen targets go into the global m_allNextTarget list, so
 * other NPCs running this task skip points that are already taken. GetAllTarget only fills the
 * lists while m_allTarget is empty, so OnStart must clear them before a rebuild.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiAllTarget : BehaviorDesigner.Runtime.Tasks.Action
    {
        /// <summary>
        /// Maps each standing point to the cover name, layer, slot index and cover index it was
        /// built from.
        /// </summary>
        private SharedDicVec3 m_dicVec3;
        /// <summary>
        /// Number of standing slots per cover; the switch below gives offsets for three of them
        /// (centre, left, right).
        /// </summary>
        private int m_blindCount = 3;
        /// <summary>
        /// How far behind the cover, in its local back direction, each slot is placed.
        /// </summary>
        private float m_back_distance = 1.5f;
        /// <summary>
        /// Sideways spacing of the left and right slots from the centre slot.
        /// </summary>
        private float m_distance = 1.5f;   

        ///  全部目标 和场上NPC目标
        /// 目的实现NPC间的碰撞优化 主要是NPC的部分动作 导致了他们的碰撞模型紧贴，看上去很奇怪，所以有了这个类
        private UnityEngine.NavMeshAgent m_agent;
        private EnemyModel m_enemyModel;
        /// NPC总目标点
        private SharedVec3List m_allTarget;
        /// 实时目标点队列
        private SharedVec3List m_allNextTarget;

        /// <summary>
        /// Points around the first cover (attack_pos[0]). This list is rebuilt on every
        /// GetAllTarget call but only filled while m_allTarget is empty, so on later calls it stays
        /// empty.
        /// </summary>
        private List<Vector3> m_firstTargets;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<UnityEngine.NavMeshAgent>();
        }
        public override void OnStart()
        {
            m_agent.speed = m_enemyModel.Enemy_speed;
            m_agent.radius = 0.1f;
            m_allNextTarget = (SharedVec3List)GlobalVariables.Instance.GetVariable("m_allNextTarget");
            m_allTarget = (SharedVec3List)Owner.GetVariable("m_allTarget");
            m_allTarget.Value.Clear();
            m_dicVec3 = (SharedDicVec3)Owner.GetVariable("m_allTargetDic");
            m_dicVec3.Value.Clear();

            Owner.SetVariableValue("m_aiState", (int)AI_STATE.IDLE);
            Owner.SetVariableValue("m_currentBulletCount", (int)m_enemyModel.WeaponData.Weapon_magazine_size);
            Owner.SetVariableValue("m_aiTime", 0.0f);
            Owner.SetVariableValue("m_cdTime", 0.0f);
            Owner.SetVariableValue("m_aniTime", 0.0f);
        }
        public override TaskStatus OnUpdate()
        {
            // Until the model reports Loaded, the task fails and neither targets nor the animator
            // are touched.
            if (m_enemyModel.Loaded)
            {
                GetAllTarget();
                GetNextTarget();
                m_enemyModel.Animator.enabled = true;
                return TaskStatus.SUCCESS;
            }
            else
            {
                return TaskStatus.FAILURE;
            }
        }
        void GetAllTarget()
        {
            m_firstTargets = new List<Vector3>();
            // Points are built once; a second update without OnStart leaves the lists as they are.
            if (m_allTarget.Value.Count == 0)
            {
                for (int i = 0; i < m_enemyModel.attack_pos.Length; i++)
                {
                    // Stores the last point added before cover Length-2 as m_lastTarget. With four
                    // covers, at i = 2 this is the right slot of cover 1. With two covers i would
                    // be 0, which the i>0 test excludes, so m_lastTarget is not set.
                    if (i>0 && i ==m_enemyModel.attack_pos.Length-2)
                    {
                        var lastBtarget = m_allTarget.Value[m_allTarget.Value.Count - 1];
                        Owner.SetVariableValue("m_lastTarget", lastBtarget);
                    }

                    string blin_name = "blindage_" + m_enemyModel.attack_pos[i];
                    Transform pos = EnemyBornManager.Instance.Blindage.Find(blin_name);
                    //  每个掩体可撑个位 中 左 右 靠掩体的距离 ：m_distance 
                    int index = 0;
                    for (; index < m_blindCount; index++)
                    {
                        Vector3 temp;
                        switch (index)
                        {
                            case 0:
                                temp = Vector3.zero;
                                break;

                            case 1:
                                temp = Vector3.left * m_distance;
                                break;

                            case 2:
                                temp = Vector3.right * m_distance;
                                break;

                            // Used only if m_blindCount is raised above 3.
                            default:
                                temp = Vector3.zero;
                                break;
                        }

                        if (pos == null)
                        {
                            LogSystem.Logger.Log("can not find " + blin_name);
                        }
                        // The point is the cover position plus the cover rotation applied to (1.5
                        // back + slot offset). For a cover at the origin with no rotation this
                        // gives centre (0,0,-1.5), left (-1.5,0,-1.5) and right (1.5,0,-1.5).
                        Vector3 v3 = pos.transform.position + pos.transform.rotation * (Vector3.back * m_back_distance + temp);
                        m_allTarget.Value.Add(v3);

                        // Blindage is a struct filled field by field, so every field must be
                        // assigned before it is passed to Add.
                        Blindage blindage;
                        blindage.name = blin_name;
                        blindage.layer = pos.gameObject.layer;
                        //  障碍点
                        blindage.point = index;
                        //  掩体
                        blindage.blindage = i;
                        // Dictionary.Add throws if two slots land on exactly the same position.
                        m_dicVec3.Value.Add(v3,blindage);
                        if (i == 0)
                        {
                            m_firstTargets.Add(v3);
                        }
                    }
                }
            }
        }
        void GetNextTarget()
        {
            // There is nothing to choose from before any points exist.
            if (m_allTarget.Value.Count < 1)
            {
                return;
            }
            var otherTargets = GetOtherTarget();
            var temp = Utility.RandomObject(otherTargets);
            // When every first-cover point is claimed, or m_firstTargets is empty, the choice
            // falls back to the first point built, the centre slot of cover 0.
            if (otherTargets.Count <= 0)
            {
                temp = m_allTarget.Value[0];
            }
            Owner.SetVariableValue("m_nextTarget", temp);
            // Removing before adding moves the point to the end of the shared list without
            // duplicating it, and marks it as claimed for other NPCs.
            m_allNextTarget.Value.Remove(temp);
            m_allNextTarget.Value.Add(temp);
            m_enemyModel.NextTarget = temp;
        }
        /// <summary>
        /// 得到不同的目标
        /// </summary>
        /// <returns></returns>
        List<Vector3> GetOtherTarget()
        {
            // Starts from a copy of the first-cover points and removes every point already in the
            // global claimed list; List.Remove does nothing for points that are not present.
            var otherTargets = new List<Vector3>();
            foreach (var item in m_firstTargets)
            {
                otherTargets.Add(item);
            }
            foreach (var item in m_allNextTarget.Value)
            {
                otherTargets.Remove(item);
            }
            return otherTargets;
        }
    }
}
