/*
 * Drone condition that succeeds when EnemyModel.GetItemValue returns a value above zero and fails
 * for zero or negative values. IsHaveRpg and IsHaveLifeAdd narrow this to 402 and 403, the two
 * values AcUseItem handles.
 */
using UnityEngine;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks.Enemy 
{
    [TaskCategory("Enemy/Uav")]
    class IsHaveItemId : Conditional
    {
        [UnityEngine.SerializeField]
        private string m_skillId;
        [UnityEngine.SerializeField]
        private string m_param;
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus result = TaskStatus.Failure;
            
            if (m_enemyModel.GetItemValue() > 0)
            {
                result = TaskStatus.Success;
            }

            return result;
        }
    }
}
