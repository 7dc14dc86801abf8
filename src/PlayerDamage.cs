/*
 * Tracks player health against PlayerData and applies hits. Awake subscribes to this object's
 * DAMAGE event and to global RESURGENCE and COUNTDOWNEND, and OnDestroy removes the same three.
 * RestBlood refills health at Start and on each RESURGENCE, which Resurgence itself broadcasts.
 * Damage computes the hit, drains shield before HP, broadcasts HP and handles death per game mode.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PlayerDamage : MonoBehaviour
{
    float m_MaxHealth;
    float m_CurrentHealth;
    PlayerData m_playerData;
    #region Init
    void Awake()
    {
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
        vp_GlobalEvent.Register(EventName.RESURGENCE, RestBlood);
        vp_GlobalEvent.Register(EventName.COUNTDOWNEND, Resurgence);
    }
    void OnEnable()
    {
        ColliderCache.Instance.Add(gameObject, gameObject);
    }
    void RestBlood()
    {
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // In PVE the PveManager value replaces the hero's total HP and is written back, so later
        // reads of hero_total_HP agree; the shield is left as it is.
        m_MaxHealth = (int)m_playerData.HeroData1.hero_total_HP;
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            m_MaxHealth = (float)PveManager.Instance.PvePlayerHp;
            vp_GlobalEvent<float>.Send(EventName.SET_MAX_HP, m_MaxHealth);
            m_playerData.HeroData1.hero_total_HP = (int)m_MaxHealth;
        }
        m_CurrentHealth = m_MaxHealth;
        m_playerData.Hero_CurHP = (int)m_CurrentHealth;
    }
    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, RestBlood);
        vp_GlobalEvent.Unregister(EventName.COUNTDOWNEND, Resurgence);
    }
    // 合作模式: 复活倒计时结束, 玩家复活
    void Resurgence()
    {
        vp_GlobalEvent.Send(EventName.RESURGENCE);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Resurgence);
    }
    void Start()
    {
        RestBlood();
    }
    #endregion
    public virtual void Damage(DamageInfo damage)
    {
        if (damage.Type == DamageInfo.DamageType.PlayerBullet)
            return;

        // Early exits run in order: player bullets, then god mode or game over, then a player
        // already at zero, so a downed player isn't hit again and doesn't reopen the death popup.
        if (PlayerDataManager.GetInstance().m_gameState == GameDefine.E_GameState.E_God ||
            PlayerDataManager.GetInstance().m_IsGameOver)
            return;          
        if (m_CurrentHealth <= 0)
            return;
        // GetDamage writes its result into damage.DamageF, which the shield and HP steps below
        // read.
        BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();
        GetDamage(damage, attackStu);

        if (damage.Type == DamageInfo.DamageType.EnemyBullet)
        {
            TimerUtil.In(0.25f, HitPlayerVoice);
        }

        if (damage.Type == DamageInfo.DamageType.EnemyFireGround)
        {
            vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, transform.position);
        }

        // Shield absorbs first. With HP 100 and shield 30, 50 damage gives shield -20 and health
        // 80, so the shield is zeroed, HP becomes 80 and its effect is hidden. 20 damage leaves
        // shield 10 and HP 100.
        if (m_playerData.hero_CurShield > 0)
        {
            m_playerData.hero_CurShield -= (int)damage.DamageF;
            m_CurrentHealth = Mathf.Max(m_playerData.Hero_CurHP + m_playerData.hero_CurShield, 0);
            if (m_CurrentHealth < m_playerData.Hero_CurHP)
            {
                m_playerData.hero_CurShield = 0;
                m_playerData.Hero_CurHP = (int)m_CurrentHealth;
                vp_GlobalEvent<ObscuredBool>.Send(EventName.SHOW_DRONE_SKILL_EFFECT, false);
            }
        }
        else
        {
            // Without a shield, damage is subtracted, floored at 0 and truncated; for example, HP
            // 100 with 12.7 damage leaves 87.
            m_CurrentHealth = (int)Mathf.Max(m_playerData.Hero_CurHP - damage.DamageF, 0);
            m_playerData.Hero_CurHP = (int)m_CurrentHealth;
        }
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, m_playerData.Hero_CurHP);
        // 倒下: 合作模式计入全队倒地人数、等复活倒计时; 竞技场弹出竞技场复活板; 其余弹出复活板（不复活则本关失败）
        if (m_CurrentHealth <= 0)
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                PveManager.Instance.PlayerDead();
            else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PVPRebon);
            else
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ReBorn);
        }
        if (DamageInfo.IsEnemy(damage.AttackSource))
        {
            EnemyModel debugEm = damage.AttackSource as EnemyModel;
            if (debugEm)
            {
                vp_GlobalEvent<GameObject>.Send(EventName.ENEMYHITPLAYER, debugEm.gameObject);
            }
        }
    }

    void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        // Damage is max(attack - defence, 1) × weight × crit, plus 0 to 2 at random for bullet
        // types. For example, attack 50, defence 20, weight 1 and crit 1.5 give 45, and 45 to 47
        // for a bullet.
        float myDef = GetPlayerDef(damage);
        BattleUtil.Instance.GetAttackStu(damage, attackStu);
        float tempDamage = Mathf.Max(attackStu.attack - myDef, 1) * attackStu.attackWeight * attackStu.critDamage;
        if (damage.Type == DamageInfo.DamageType.PlayerBullet ||
            damage.Type == DamageInfo.DamageType.EnemyBullet ||
            damage.Type == DamageInfo.DamageType.PartnerBullet)
		{
            tempDamage += UnityEngine.Random.Range(0, 3);
        }
        damage.DamageF = tempDamage;
    }

    float GetPlayerDef(DamageInfo damage)
    {
        float temNum;
        // The hit collider's component picks the zone factor (HitPoint head, BodyPoint body,
        // otherwise limbs), which scales the hero's total defence.
        if (damage.Hit.hit.GetComponent<HitPoint>())
        {
            temNum = m_playerData.HeroData1.hero_cur_def_head * m_playerData.HeroData1.hero_total_def;
        }
        else if (damage.Hit.hit.GetComponent<BodyPoint>())
        {
            temNum = m_playerData.HeroData1.hero_cur_def_body * m_playerData.HeroData1.hero_total_def;
        }
        else
        {
            temNum = m_playerData.HeroData1.hero_cur_def_limbs * m_playerData.HeroData1.hero_total_def;
        }
        return temNum;
    }
    void HitPlayerVoice()
    {
        // Random.Range(1,3) yields 1 or 2. On 2 it plays hit_player1 and reschedules itself in
        // 0.25s, so hits repeat until a 1 plays hit_player2.
        var temPlayVoiceNow = UnityEngine.Random.Range(1, 3);
        if (temPlayVoiceNow % 2 == 0)
        {
            TimerUtil.In(0.25f, HitPlayerVoice);
            AudioMusicManager.Play3DEffectByID("hit_player1", audio, false);
        }
        else
        {
            AudioMusicManager.Play3DEffectByID("hit_player2", audio, false);
        }
    }
}
