/*
 * Fires the ultimate skill from the camera position when the button is enabled and the cooldown
 * has run out. It spawns a fan-barrage prefab and a chain-lightning prefab, and each one gets its
 * setup through a SkillInfo message. The cooldown lives in m_cd, which Update counts down and the
 * SKILL_CD global query reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 必杀一键(BigSkill): 冷却好时点击释放, 从主角手上向准星连射扇形弹幕(SkillSplit), 同时向每个看得见的敌人放出
/// 闪电链(SplitChainsEffect); 释放时发 RELEASSKILL(技能引导等它), 剩余冷却由 SKILL_CD 报出.
/// </summary>
public class BigSkillButton : BattleButton, IPointerClickHandler
{
    public float m_skillCD = 30f;           //冷却时间
    public float m_skillDuration = 5f;      //闪电链持续时间, 与扇形弹幕一样长
    public string m_chainPrefab = "ef_chain";

    private float m_cd = 0;

    void Awake()
    {
        vp_GlobalEventReturn<float>.Register(EventName.SKILL_CD, GetSkillCD);
    }

    /// <summary>
    /// Pairs with the registration in Awake, so a destroyed button no longer answers SKILL_CD.
    /// </summary>
    void OnDestroy()
    {
        vp_GlobalEventReturn<float>.Unregister(EventName.SKILL_CD, GetSkillCD);
    }

    float GetSkillCD()
    {
        return m_cd;
    }

    void Update()
    {
        if (m_cd > 0)
        {
            // m_cd can end slightly below zero, so SKILL_CD may report a small negative value.
            m_cd -= Time.deltaTime;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!m_isEnable || m_cd > 0)
        {
            return;
        }
        // The cooldown starts before anything is spawned, so a second click in the same frame is
        // refused.
        m_cd = m_skillCD;
        // 第一人称: 手就在镜头处
        Transform hand = Camera.main.transform;
        SkillInfo split = new SkillInfo();
        split.m_ReleaseTransform = hand;
        CreateSkill("effect/SkillSplit", hand, split);

        // 光链的目标: 每个敌人的胸口(受击部位, 由它找回敌人)
        SkillInfo chains = new SkillInfo();
        // Targets are a snapshot taken at click time, so enemies spawned later are not chained.
        chains.m_TargetTraList.AddRange(EnemyBornManager.Instance.GetActiveEnemysBodyPoint());
        chains.m_skill_duration = m_skillDuration;
        chains.mres_prefab_name = m_chainPrefab;
        CreateSkill("effect/SplitChains", hand, chains);
        vp_GlobalEvent.Send(EventName.RELEASSKILL);
    }

    void CreateSkill(string _prefab, Transform _hand, SkillInfo _info)
    {
        GameObject skill = Instantiate(Resources.Load(_prefab), _hand.position, _hand.rotation) as GameObject;
        vp_TargetEvent<GameDefine.MessageType, System.Object>.Send(skill, GameDefine.MESSAGE_TARGET, GameDefine.MessageType.MSG_CREAFESKILLEFFECT, _info);
    }
}
