/*
 * On each tick, sets the owner's NavMeshAgent enabled state to the inspector flag IsEnableAgent,
 * which is false by default, and succeeds; the agent is cached in OnAwake.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class SetNavMeshAgent : Action
    {
		private UnityEngine.NavMeshAgent m_NavAgent;
        [SerializeField]
        public bool IsEnableAgent = false;

		public override void OnAwake()
		{
			m_NavAgent = this.GetComponent<UnityEngine.NavMeshAgent>();
		}

        public override TaskStatus OnUpdate()
		{
			m_NavAgent.enabled = IsEnableAgent;
			return TaskStatus.Success;
		}
    }
}
