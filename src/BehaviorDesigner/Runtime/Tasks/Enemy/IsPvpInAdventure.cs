/*
 * Succeeds only when the current level mode type is E_Pve and fails for any other mode.
 */
using BehaviorDesigner.Runtime.Tasks.Enemy;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/PVP")]
    public class IsPvpInAdventure : Conditional
    {
		public override TaskStatus OnUpdate()
		{
			return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve ? TaskStatus.Success : TaskStatus.Failure;
		}
    }
}
