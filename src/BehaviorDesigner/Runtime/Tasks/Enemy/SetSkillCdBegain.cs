/*
 * Conditional that makes sure m_skillCdTime has a cooldown entry for m_skillId, and always
 * succeeds. A missing entry is added as Time.time plus the m_param value. An entry of 0 or less is
 * restarted. A positive deadline, even one already past, is left alone.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using UnityEngine;

    [TaskCategory("Enemy")]
    class SetSkillCdBegain : Conditional
    {
        [SerializeField]
        private string m_skillId;
        [SerializeField]
        private string m_param;

        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            var dicskillCd = (SharedFloatDic)Owner.GetVariable("m_skillCdTime");
            float cdTime;
            bool hasSkill = dicskillCd.Value.TryGetValue(m_skillId, out cdTime);
            float tmp = m_enemyModel.GetSkillFloatValue(m_skillId, m_param);
            if (!hasSkill)
            {
                dicskillCd.Value.Add(m_skillId, UnityEngine.Time.time + tmp);
            }
            else if (cdTime <= 0)
            {
                dicskillCd.Value[m_skillId] = UnityEngine.Time.time + tmp;
            }
            return TaskStatus.SUCCESS;
        }
    }
}
