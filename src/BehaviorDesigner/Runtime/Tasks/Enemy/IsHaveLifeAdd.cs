/*
 * Drone condition that succeeds only when GetItemValue is exactly 403, the value AcUseItem answers
 * by healing nearby enemies through DoCure; any other value, including other positive ones, fails.
 */
using UnityEngine;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks.Enemy 
{
    [TaskCategory("Enemy/Uav")]
    class IsHaveLifeAdd : Conditional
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
   
            if (m_enemyModel.GetItemValue() == 403)
            {
                result = TaskStatus.Success;
            }

            return result;
        }
    }
}
