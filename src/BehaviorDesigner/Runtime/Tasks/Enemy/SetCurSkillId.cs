/*
 * Picks the first skill whose cooldown deadline is strictly in the past, in the dictionary's
 * enumeration order. It writes that id to m_curSkillId and succeeds, and fails when no skill is
 * ready or the map is empty.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [TaskCategory("Enemy")]
    class SetCurSkillId : BehaviorDesigner.Runtime.Tasks.Action
    {
        private SharedFloatDic m_dicskillCd;

        public override void OnStart()
        {
            m_dicskillCd = (SharedFloatDic)Owner.GetVariable("m_skillCdTime");
        }
        public override TaskStatus OnUpdate()
        {
            // The keys are copied to a list so they can be read by index.
            var lkeys = new List<string>(m_dicskillCd.Value.Keys);
            for (int i = 0; i < lkeys.Count; i++)
            {
                var skillId = lkeys[i];
                if (UnityEngine.Time.time > m_dicskillCd.Value[skillId])
                {
                    Owner.SetVariableValue("m_curSkillId", skillId);
                    return TaskStatus.SUCCESS;
                }
            }
            return TaskStatus.FAILURE;
        }
    }
}
