/*
 * Action that spawns a Storm object at the enemy's hit point and configures it from the current
 * skill's parameters. It succeeds when GameModeManager returns a target and fails otherwise, in
 * which case nothing is spawned. The skill id comes from the tree variable m_curSkillId, which is
 * read in OnStart.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class AcPlayStormSkill : Action
    {
     
        private EnemyModel m_enemyModel;
        private SharedString m_curSkillId;
        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;

        }

        public override TaskStatus OnUpdate()
        {
            // The target only gates whether the storm is created; it is not passed to the storm.
            Transform target = GameModeManager.Instance.GetEnemyTarget(3, m_enemyModel.enemy_type, EnemyModel.E_PVP_TEAM.None);
            if (target != null)
            {
                GameObject stromObj = ResoucesLoading.Instance.Instantiate("Storm");
                StormSkill ss = stromObj.GetComponent<StormSkill>();
                stromObj.transform.position = m_enemyModel.HitPoint.transform.position;

                   // Parameters param_2 through param_6 of the skill named by m_curSkillId are
                   // looked up by key and handed to InitSkill in that order, together with the
                   // owning EnemyModel.
                   float skill_param2 = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_2");
                   float skill_param3 = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_3");
                   float skill_param4 = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_4");
                   float skill_param5 = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_5");
                   float skill_param6 = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_6");

                   ss.InitSkill(skill_param2, skill_param3, skill_param4, skill_param5, skill_param6, m_enemyModel);

                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
