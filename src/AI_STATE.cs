/// <summary>
/// 行为树变量 m_aiState 的取值(整型存入 SharedInt).
/// 技能的 skill_type 也直接写入 m_aiState(SetStateBySkillID), 与这里的值共用一个空间.
/// </summary>
public enum AI_STATE
{
    IDLE = 0,               //待机/找掩体
    AI_AttactPlayer = 1,    //攻击玩家
    AI_ChaseTarget = 2,     //追逐目标(人质被押走)
    AI_SkillStorm = 3,      //技能: 风暴(boss_skill 表 skill_type 3, AcPlayStormSkill)
    AI_SelfExplode = 4,     //自爆僵尸死亡后引爆
    AI_SkillVenom = 5,      //技能: 喷毒(boss_skill 表 skill_type 5, AcSprayVenom)
    AI_Aim = 6,             //在掩体后瞄准(enemyAI aim_lowerlimit~aim_upperlimit 秒)
    AI_Reload = 7,          //换弹, 换完回到换弹前的状态(m_lastAiState)
    AI_Hide = 8,            //躲在掩体后(enemyAI idle_lowerlimit~idle_upperlimit 秒)
    AI_SceneRun = 9,        //PVE转场跑动
}
