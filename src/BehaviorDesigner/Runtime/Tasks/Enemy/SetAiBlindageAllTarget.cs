/*
 * Zombie setup action that builds the cover approach points. OnStart publishes m_blindCount (9) to
 * the tree and clears m_allBlindageTarget and m_allBlindageDic. Once the enemy is loaded, OnUpdate
 * adds nine points per cover from CoversManager, in cover order, to the list. It also maps each
 * point to a Blindage record holding the cover's name, layer, slot and cover index.
 * SetMoveNextTarget relies on this layout and reads index m_nextTargetIndex * m_blindCount + slot.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetAiBlindageAllTarget : Action
    {
        private SharedDicVec3 m_dicVec3;
        private SharedVec3List m_allBlindageTarget;
        private EnemyModel m_enemyModel;
        private int m_blindCount=9;
        private float m_back_distance = 1.8f;
        private float m_distance = 0.25f;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override void OnStart()
        {
            Owner.SetVariableValue("m_blindCount",m_blindCount);
            m_allBlindageTarget = Owner.GetVariable("m_allBlindageTarget") as SharedVec3List;
            m_allBlindageTarget.Value.Clear();
            m_dicVec3 = Owner.GetVariable("m_allBlindageDic") as SharedDicVec3;
            m_dicVec3.Value.Clear();
        }
        public override TaskStatus OnUpdate()
        {
            if (m_enemyModel.Loaded)
            {
                GetAllTarget();
                return TaskStatus.Success;
            }
            {
                return TaskStatus.Failure;
            }
     
        }

        void GetAllTarget()
        {
            // An atk_distance of -1 selects a default of 3 units behind each cover; any other
            // value is used as given.
            m_back_distance = (float)m_enemyModel.atk_distance!=-1? (float)m_enemyModel.atk_distance:3;
            CoversManager coversManager = CoversManager.Instance;

            for (int i = 0; i < coversManager.GetPosListCount(); i++)
            {
                Transform atk = coversManager.getItemByIndex(i).targetTransform;
                // Slot 0 is centred, slots 1 to 4 step left and slots 5 to 8 step right, each
                // offset by j * 0.25: slot 3 is 0.75 left and slot 5 is 1.25 right.
                for (int j = 0; j < m_blindCount; j++)
                {
                    Vector3 layer;
                    if (j==0)
                    {
                        layer = Vector3.zero;
                    }
                    else if (j<5)
                    {
                        layer = Vector3.left;
                    }
                    else {
                        layer = Vector3.right;
                    }

                    Vector3 childPos = layer * (j * m_distance);
                    // The cover's rotation turns both the back offset and the side offset, e.g. an
                    // unrotated cover at the origin with distance 3 puts slot 3 at (-0.75, 0, -3).
                    Vector3 atkPos = atk.position + atk.transform.rotation * (Vector3.back * m_back_distance + childPos);
                    m_allBlindageTarget.Value.Add(atkPos);
                    Blindage blind;
                    blind.name = atk.gameObject.name;
                    blind.layer = atk.gameObject.layer;
                    blind.point = j;
                    blind.blindage = i;
                    m_dicVec3.Value.Add(atkPos, blind);
                }

            }
        }
    
    }
}
