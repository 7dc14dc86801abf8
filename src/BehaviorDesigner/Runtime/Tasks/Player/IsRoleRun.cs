/*
 * Reads a RoleBehave component instead of BaseEnemy and succeeds only while its target distance
 * exceeds 1.5. This is the opposite comparison to IsInShootRange, so exactly 1.5 fails here too.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
	[TaskCategory("Role")]
	public class IsRoleRun : Conditional
	{
		private RoleBehave m_roleBehave;
		public override void OnAwake()
		{
			m_roleBehave = this.GetComponent<RoleBehave>();
		}
		public override TaskStatus OnUpdate()
		{
			if (m_roleBehave.GetTargetDis() > 1.5f)
			{
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
