/*
 * Succeeds once the role has arrived at the PathManager's final waypoint, clearing the role's
 * m_IsShoot flag on that tick; otherwise it fails.
 */
namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsLastTarget : BaseConditional
    {
		public override TaskStatus ChechCondition()
		{
			if (m_RoleBehave.CheckIsArrived(m_Pathmanager.GetlastPoint()))
			{
				m_State = TaskStatus.Success;
				m_RoleBehave.m_IsShoot = false;
			}
			else
			{
				m_State = TaskStatus.Failure;				
			}
			return m_State;
		}
    }
}
