/*
 * Base for role conditional tasks. OnAwake caches the BaseEnemy, NavMeshAgent and PathManager from
 * the owner object. OnUpdate returns whatever the overridable ChechCondition reports, which is
 * Success by default. Subclasses read the cached role and path, and can switch off or slow the
 * agent through the two helpers.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
	public class BaseConditional : Conditional
	{
		protected Transform m_RoleTransform;
		protected BaseEnemy m_RoleBehave;
		protected TaskStatus m_State;
		private UnityEngine.NavMeshAgent m_NavAgent;
		protected PathManager m_Pathmanager;

		public override void OnAwake()
		{
			m_RoleBehave = transform.GetComponent<BaseEnemy>();
			m_State = TaskStatus.Success;
			m_NavAgent = this.GetComponent<UnityEngine.NavMeshAgent>();
			m_Pathmanager = this.GetComponent<PathManager>();
		}

		public override TaskStatus OnUpdate()
		{
			m_State = TaskStatus.Success;
			m_State = ChechCondition();
			return m_State;
		}

		public virtual TaskStatus ChechCondition()
		{
			return TaskStatus.Success;
		}

		public void SetNavAgendEnable(bool _value)
		{
			m_NavAgent.enabled = _value;
		}

		public void SetMoveSpeef(float _value)
		{
			m_NavAgent.speed = _value;
		}
	}
}
