/*
 * Rebuilds the m_skillCdTime map from the m_lskillIds list. Each skill gets a deadline of
 * Time.time plus its m_param value from the model. With an empty list the task fails and leaves
 * the existing map alone.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    class SetAllSkillCdBegin : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private string m_param;

        private EnemyModel m_enemyModel;
        private SharedListStr m_skillIds;

        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_skillIds = (SharedListStr)Owner.GetVariable("m_lskillIds");
        }
        public override TaskStatus OnUpdate()
        {
            if (m_skillIds.Value.Count > 0)
            {

                var dicskillCd = (SharedFloatDic)Owner.GetVariable("m_skillCdTime");
                // Clearing first drops skills no longer in the list. Add throws if the list holds
                // the same id twice.
                dicskillCd.Value.Clear();

                for (int i = 0; i < m_skillIds.Value.Count; i++)
                {
                    var skillId = m_skillIds.Value[i];
                    float tmp = m_enemyModel.GetSkillFloatValue(skillId, m_param);
                    dicskillCd.Value.Add(skillId, UnityEngine.Time.time + tmp);

                }
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }
    }
}
