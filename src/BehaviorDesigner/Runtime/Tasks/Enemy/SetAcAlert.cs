/*
 * Sets the shared m_alert flag and succeeds when the flag was clear. When m_alert is already true,
 * the task fails and changes nothing.
 */
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class SetAcAlert : Action
    {
		public override TaskStatus OnUpdate()
		{	
            TaskStatus _taskStatus = TaskStatus.Success;
			
			SharedBool isActive = Owner.GetVariable("m_alert") as SharedBool;
			if(isActive.Value)
			{
				_taskStatus = TaskStatus.Failure;
			}else
			{
				Owner.SetVariableValue ( "m_alert", true );
			}
			
			return _taskStatus;
		}
    }
}
