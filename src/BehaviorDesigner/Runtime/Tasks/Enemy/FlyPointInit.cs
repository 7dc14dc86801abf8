/*
 * Drone setup action. OnStart empties m_allTarget, sets m_currentBulletCount to the weapon's
 * magazine size and sets m_aiState to AI_AttactPlayer; OnUpdate then builds the patrol points.
 * Each point lies 1.5 units behind a scene object named "blindage_" plus an attack_pos entry,
 * along that object's local back direction. m_nextTarget starts at the last point, from which
 * SetFlyNextPoint wraps to index 0.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class FlyPointInit : Action
    {
        private EnemyModel m_enemyModel;
        private SharedVec3List m_allPoints;
        private float m_back_distance = 1.5f;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_allPoints = Owner.GetVariable("m_allTarget") as SharedVec3List;
        }
        public override void OnStart()
        {
            m_allPoints.Value.Clear();
            Owner.SetVariableValue("m_currentBulletCount",(int)m_enemyModel.WeaponData.Weapon_magazine_size);
            Owner.SetVariableValue("m_aiState", (int)AI_STATE.AI_AttactPlayer);
        }
        public override TaskStatus OnUpdate()
        {
            // Until the drone is placed (loaded) it has no attack_pos: the task fails and the tree
            // runs it again later, as SetAiAllTarget does for soldiers.
            if (!m_enemyModel.Loaded)
            {
                return TaskStatus.Failure;
            }
            InitAllPoints();
            m_enemyModel.Animator.enabled = true;
            return TaskStatus.Success;
        }

        void InitAllPoints()
        {

            // Built only while the list is empty, so further successful updates do not duplicate
            // points.
            if (m_allPoints.Value.Count==0)
            {
                string[] atk = m_enemyModel.attack_pos;

                for (int i = 0; i < atk.Length; i++)
                {
                    string str = string.Format("{0}{1}", "blindage_", atk[i]);
                    // Precondition: every named object must exist and be active, since
                    // GameObject.Find only returns active objects.
                    GameObject atkObj = GameObject.Find(str);
                    // With no rotation, an object at (10, 0, 0) yields the point (10, 0, -1.5).
                    Vector3 atkPos = atkObj.transform.position + atkObj.transform.rotation * (Vector3.back * m_back_distance);
                    m_allPoints.Value.Add(atkPos);

                }
                
                // Precondition: attack_pos needs at least one entry, or indexing at Count - 1 goes
                // out of range.
                Owner.SetVariableValue("m_nextTarget", m_allPoints.Value[m_allPoints.Value.Count-1]);

            }         
        }
    
    }
}
