/*
 * Restarts the cooldown of the skill named in m_curSkillId, as Time.time plus its m_param value.
 * It only updates an existing entry: a skill missing from m_skillCdTime makes the task fail
 * without adding it. Both shared variables are bound in OnStart.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    class SetCurSkillCdBegin : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private string m_param;

        private SharedFloatDic m_dicskillCd;
        private SharedString m_curSkillId;
        private EnemyModel m_enemyModel;

        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_dicskillCd = (SharedFloatDic)Owner.GetVariable("m_skillCdTime");
            m_curSkillId = (SharedString)Owner.GetVariable("m_curSkillId");
        }
        public override TaskStatus OnUpdate()
        {
            if (m_dicskillCd.Value.ContainsKey(m_curSkillId.Value))
            {
                float tmp = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, m_param);
                m_dicskillCd.Value[m_curSkillId.Value] = UnityEngine.Time.time + tmp;
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }
    }
}
