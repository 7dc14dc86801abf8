/*
 * Kidnap setup action that waits until the enemy is loaded, then stores the hostage
 * EnemyBornManager returns for its Level_ID in the tree variable SurrenderGo and succeeds. It
 * fails before loading and when no hostage exists.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Kidnap")]
    public class kidnapInit : Action
    {
        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {

            if (m_enemyModel.Loaded)
            {
                EnemyModel people = EnemyBornManager.Instance.GetPeople(m_enemyModel.Level_ID);
                if (people != null)
                {
                    Owner.SetVariableValue("SurrenderGo", people.gameObject);
                    return TaskStatus.Success;

                }
                else
                {
                    return TaskStatus.Failure;
                }
            }
            else {
                return TaskStatus.Failure;
            }


           
        }
    }
}
