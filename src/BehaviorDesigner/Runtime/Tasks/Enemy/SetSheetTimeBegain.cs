/*
 * Starts the m_sheetTime timer with the current skill's m_param value. When the timer is 0 or less
 * its deadline becomes Time.time plus that value and the task succeeds; otherwise it fails. The
 * skill value is looked up on every update, even while the timer runs.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    class SetSheetTimeBegain : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private string m_param;

        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            var sheetTime = (SharedFloat)Owner.GetVariable("m_sheetTime");
            var curSkillId = ((SharedString)Owner.GetVariable("m_curSkillId")).Value;
            float tmp = m_enemyModel.GetSkillFloatValue(curSkillId, m_param);
            if (sheetTime.Value <= 0)
            {
                Owner.SetVariableValue("m_sheetTime", UnityEngine.Time.time + tmp);
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }
    }
}
