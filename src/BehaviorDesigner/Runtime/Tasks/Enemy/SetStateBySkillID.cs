/*
 * Zombie action that turns the current skill's skill_type value into the tree's m_aiState. OnStart
 * binds m_curSkillId, and OnUpdate truncates the float to an int, so 2.9 becomes 2, then writes it
 * and always succeeds.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetStateBySkillID : Action
    {
        private EnemyModel m_enemyModel;
        private SharedString m_curSkillId;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
        }
        public override TaskStatus OnUpdate()
        {
            int skill_type = (int)m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "skill_type");
                     
            Owner.SetVariableValue("m_aiState", skill_type);

            return TaskStatus.Success;
        }
    }
}
