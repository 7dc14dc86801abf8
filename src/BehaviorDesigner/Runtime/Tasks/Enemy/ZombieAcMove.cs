/*
 * Action that sends the NavMeshAgent toward the tree's m_nextTarget, first setting its speed from
 * Enemy_speed and enabling it. It succeeds when SetDestination accepts the request and fails
 * otherwise, without waiting for arrival.
 */
using UnityEngine;
/// <summary>
/// 僵尸简易AI MOVE
/// </summary>
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/")]
    public class ZombieAcMove : Action
    {
        private NavMeshAgent m_agent;
        private EnemyModel m_enemyModel;
        private SharedVector3 m_nextTarget;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();
        }


        public override TaskStatus OnUpdate()
        {
            TaskStatus result = TaskStatus.Failure;
            m_agent.speed = m_enemyModel.Enemy_speed;
            // The agent has to be enabled before SetDestination, which cannot act on a disabled
            // agent.
            m_agent.enabled = true;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;


            if (m_agent.SetDestination(m_nextTarget.Value))
            {
                result = TaskStatus.Success;
            }
            return result;
        }
    }
}
