/*
 * Succeeds when the shared m_TimeCount is zero or negative and sets it to 2.0, so it fails on
 * later ticks until the value drops to 0 or below again.
 */
namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsTimeOver : BaseConditional
    {
		public override TaskStatus ChechCondition()
		{
			SharedFloat tempTime = Owner.GetVariable("m_TimeCount") as SharedFloat;
			if (tempTime.Value <= 0)
			{
				m_State = TaskStatus.Success;
				base.Owner.SetVariableValue("m_TimeCount", 2.0f);
			}
			else  
			{
				m_State = TaskStatus.Failure;
			}
			return m_State;
		}
    }
}
