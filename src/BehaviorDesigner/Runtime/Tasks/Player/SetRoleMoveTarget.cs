/*
 * Advances the shared WayIndex by one and publishes the PathManager waypoint at the new index as
 * m_nextTarget, which IsRoleArrived then tests. Past the end, GetMovePoint returns the last
 * waypoint while WayIndex keeps growing.
 */
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class SetRoleMoveTarget : RoleBaseAction
    {
        public override TaskStatus PlayAction()
        {
            SetNextMoveTarget();
            return TaskStatus.Success;
        }

        private void SetNextMoveTarget()
        {
            SharedInt tempInt = Owner.GetVariable("WayIndex") as SharedInt;            
            UnityEngine.Vector3 tempTarget = m_Pathmanager.GetMovePoint(tempInt.Value + 1);
            base.Owner.SetVariableValue("WayIndex", tempInt.Value + 1);
            base.Owner.SetVariableValue("m_nextTarget", tempTarget);           
        }
    }
}
