/*
 * Base for role action tasks, mirroring BaseConditional. OnAwake caches the BaseEnemy,
 * NavMeshAgent and PathManager from the owner object. OnUpdate delegates to the overridable
 * PlayAction. Unlike the conditional base, it checks m_RoleBehave first, so a missing BaseEnemy
 * yields Success without running the action.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
	public class RoleBaseAction : Action
	{		
		protected Transform m_RoleTransform;
		protected BaseEnemy m_RoleBehave;
		protected TaskStatus m_State;
		protected UnityEngine.NavMeshAgent m_NavAgent;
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
			if (m_RoleBehave) {
				m_State = PlayAction();
			}
			return m_State;
		}

		public virtual TaskStatus PlayAction()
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
