/*
 * Collects skill ids from the AI values skill_1 to skill_N. It keeps each value that parses as a
 * number above 0 and stores the list as m_lskillIds. Example: with m_skillNum 3 and values "101",
 * "0", "205", the list is ["101", "205"].
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [TaskCategory("Enemy")]
    class SetSkillId : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private int m_skillNum;

        private EnemyModel m_enemyModel;

        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {

            List<string> lSkillIds = new List<string>();
            for (int i = 1; i <= m_skillNum; i++)
            {
                string skillId = "skill_" + i;
                var val = m_enemyModel.GetAiStrValue(skillId);
                // float.Parse throws on a value that is not a number, so each configured slot must
                // hold a numeric id.
                if (float.Parse(val) > 0)
                {
                    lSkillIds.Add(val);
                }
            }

            Owner.SetVariableValue("m_lskillIds", lSkillIds);
            return TaskStatus.SUCCESS;
        }
    }
}
