/*
 * Succeeds when the role's target distance is below 1.5 and fails otherwise, so a distance of
 * exactly 1.5 fails.
 */
namespace BehaviorDesigner.Runtime.Tasks.Player
{
    /// <summary>
    /// 是否在攻击范围之内
    /// </summary>
    [TaskCategory("Role")]
    public class IsInShootRange : BaseConditional
    {       
		public override TaskStatus ChechCondition()
		{
			if (m_RoleBehave.GetTargetDis() < 1.5f)
			{
				m_State = TaskStatus.Success;
			}
			else
			{
				m_State = TaskStatus.Failure;
			}			
			return m_State;
		}
    }
}
