/*
 * Forwards the inspector-chosen m_Acttype to the role's RoleActbyType and reports Success.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class RoleActByType : RoleBaseAction
    {
        [SerializeField]
        public GameDefine.RoleActionType m_Acttype;

        public override TaskStatus PlayAction()
        {
            m_RoleBehave.RoleActbyType (m_Acttype);
            return TaskStatus.Success;
        }
    }
}
