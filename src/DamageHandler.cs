/*
 * Keeps the health of the object it sits on and applies incoming hits to it, driven by target
 * events registered in Awake and removed in OnDestroy. A DAMAGE event enters Damage, which picks a
 * branch from the layer of the hit collider and recomputes the damage value through GetDamage and
 * the defense lookups. It then updates the player's shield and HP in PlayerData or the enemy's HP
 * in EnemyModel. Enemy hits are packed into a MessageStu and finished in DelaySend, which raises
 * hit feedback and calls Die once health reaches zero. A killing shot on a final enemy can instead
 * hand the message to other listeners and finish later through LASTBULLETEND. RestBlood should run
 * before damage arrives, since it loads m_playerData or m_enemyModel and the starting health.
 */
using System;
using UnityEngine;
using AssemblyCSharp;
using LogSystem;
using CodeStage.AntiCheat.ObscuredTypes;
using vp_Common;

public class DamageHandler : MonoBehaviour {

    /// <summary>
    /// Hit record carried from Damage to DelaySend, either directly or as the object payload of the
    /// BULLETTARGET and LASTBULLETEND events; iscrit and hitPos are copied at hit time.
    /// </summary>
    public struct MessageStu
    {
        public GameObject beAttacked;
        public int iscrit;
        public Vector3 hitPos;
        public DamageInfo damage;
    }

    /// <summary>
    /// Health used for the death checks; for enemies and people it mirrors
    /// EnemyModel.Enemy_CurrentHp, and for the player it is HP, or HP plus the remaining shield
    /// while the shield still holds.
    /// </summary>
    float m_CurrentHealth;
    EnemyModel m_enemyModel;
    /// <summary>
    /// Starting health for objects on layers other than Enemy and Police; RestBlood overwrites it
    /// with the model's maximum for those two layers.
    /// </summary>
    float MaxHealth = 5;
    PlayerData m_playerData;

    public void Awake()
    {
        // local event
        vp_TargetEvent<object>.Register(this.gameObject, EventName.LASTBULLETEND, new Action<object>(EventLastbulletEnd));
        vp_TargetEvent<DamageInfo>.Register(this.gameObject, EventName.DAMAGE, new Action<DamageInfo>(Damage));
        vp_TargetEvent.Register(this.gameObject, EventName.RESURGENCE, new Action(RestBlood));
        vp_TargetEvent<float>.Register(this.gameObject, EventName.ADDENEMYHP, new Action<float>(AddEnemyHp));
    }

    // 医疗无人机(AcUseItem)给敌人加血, 不超过上限
    private void AddEnemyHp(float hp)
    {
        // The model is looked up on every call. Example: current 80 plus 50 with enemy_HP 100
        // stores 100.
        m_enemyModel = GetComponent<EnemyModel>();
        m_enemyModel.Enemy_CurrentHp = Mathf.Min(m_enemyModel.Enemy_CurrentHp + hp, m_enemyModel.enemy_HP);
    }

    public void Start()
    {
        // Start fills health once; RESURGENCE events call RestBlood again later.
        RestBlood();
    }

    //重置血量
    private void RestBlood()
    {
        // Set first so that an object on any other layer restarts at MaxHealth, which is 5 unless
        // an earlier call changed it.
        m_CurrentHealth = MaxHealth;
        if ( this.gameObject.layer == Layers.Enemy )
        {
            m_enemyModel = GetComponent<EnemyModel>();
            MaxHealth = m_enemyModel.enemy_HP;
            m_CurrentHealth = MaxHealth;
        } else if (this.gameObject.layer == Layers.Police)
        {
            // The player's data is fetched through a global event, and Damage later writes shield
            // and HP straight into this same object.
            m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            MaxHealth = m_playerData.HeroData1.hero_cur_HP;
            m_CurrentHealth = MaxHealth;
        }
    }

    public virtual void Damage(DamageInfo damage)
    {
        // The branch is chosen from the layer of the collider that was hit, not from this object's
        // own layer.
        int layer = damage.Hit.hit.gameObject.layer;
        if (layer == Layers.Police)
        {
            //无敌模式，僵尸吐火（近战除外）
            if (PlayerDataManager.GetInstance().m_gameState == GameDefine.E_GameState.E_God || PlayerDataManager.GetInstance().m_IsGameOver)
            {
                return;
            }
            else if (damage.Type == DamageInfo.DamageType.ZombieStorm)
            {
                // Storm damage is ignored while the role reports the crouch state.
                if (vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE) == GameDefine.RoleActionType.E_Crouch)
                    return;
            }
        }
        else if ( layer == Layers.Enemy )
        {
            // Invincible enemies and enemies that are not yet loaded take no damage at all.
            if (m_enemyModel.State == EnemyModel.E_ENEMY_STATE.Invincible || !m_enemyModel.Loaded)
            {
                return;
            }
        }
        // Targets already at zero ignore further hits, so later hits cannot start a second death.
        if (m_CurrentHealth <= 0)
        {
            return;
        }


        //计算伤害
        BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();
        // GetDamage overwrites damage.DamageF, so any value given to the DamageInfo constructor is
        // replaced before it is applied.
        GetDamage(damage, attackStu);

        if( layer == Layers.Police )
        {
            if (damage.Type == DamageInfo.DamageType.EnemyBullet)
            {
                // The hit sound starts a quarter second later, and HitPlayerVoice may schedule
                // further calls.
                TimerUtil.In(0.25f, new TimerUtil.Callback(HitPlayerVoice));
            }

            // Shield absorbs first. Example: HP 100, shield 30, hit 50 gives shield -20 and health
            // max(100-20,0)=80, which is below HP, so the shield is zeroed, HP becomes 80 and the
            // shield effect is hidden. With a hit of 20 the shield drops to 10, health reads 110
            // and HP stays at 100.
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
                // Without shield the hit comes straight off HP, floored at 0 and truncated to an
                // int; the player branch never calls Die.
                m_CurrentHealth = (int)Mathf.Max(m_playerData.Hero_CurHP - damage.DamageF, 0);
                m_playerData.Hero_CurHP = (int)m_CurrentHealth;
            }

			// The HP bar is refreshed with the new HP after either path.
			vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, m_playerData.Hero_CurHP);
			//DrawStrip hp ui
			if (DamageInfo.IsEnemy (damage.AttackSource)) {
				EnemyModel enemyModel = damage.AttackSource as EnemyModel;
				if (enemyModel) {
					vp_GlobalEvent<GameObject>.Send (EventName.ENEMYHITPLAYER, enemyModel.gameObject);
				}
			}

        }
        else if (layer == Layers.People)
        {
            // In game mode 3, only player bullets and player explosions hurt objects on this
            // layer.
            if (GameModeManager.GameMode == 3 &&
                !DamageInfo.IsHurtFromPlayer(damage.Type))
                return;

            // Relies on m_enemyModel having been loaded earlier by RestBlood or AddEnemyHp.
            m_enemyModel.Enemy_CurrentHp = Mathf.Max(m_enemyModel.Enemy_CurrentHp - damage.DamageF, 0);
            m_enemyModel.Enemy_CurrentHp = m_enemyModel.Enemy_CurrentHp;
            m_CurrentHealth = m_enemyModel.Enemy_CurrentHp;

            // People die at once, without the hit feedback that DelaySend gives enemies.
            if (m_CurrentHealth <= 0)
            {
                Die(attackStu.Iscrit, damage);
            }

            
        }
        else if (layer == Layers.Enemy)
        {
            // The recorded hit position is that of the struck object's transform.
            Vector3 hitPos = damage.Hit.hit.transform.position;
            m_enemyModel.Enemy_CurrentHp = Mathf.Max(m_enemyModel.Enemy_CurrentHp - damage.DamageF, 0);
            m_enemyModel.Enemy_CurrentHp = m_enemyModel.Enemy_CurrentHp;
            m_CurrentHealth = m_enemyModel.Enemy_CurrentHp;

            MessageStu messageStu;
            messageStu = new MessageStu();
            messageStu.beAttacked = m_enemyModel.gameObject;
            messageStu.iscrit = attackStu.Iscrit;
            messageStu.hitPos = hitPos;
            messageStu.damage = damage;

            // A killing hit calls ShowEffect(-1) on the enemy's shooter when one is set.
            if (m_CurrentHealth <= 0)
            {
                if (m_enemyModel.Shooter != null && m_enemyModel.Shooter!=null)
                {
                    m_enemyModel.Shooter.ShowEffect(-1);
                }
                
            }

            // In game mode 6, player bullets hitting enemy_type 13 also raise BOSS_HURT on that
            // enemy.
            if (damage.Type == DamageInfo.DamageType.PlayerBullet && GameModeManager.GameMode == 6 && m_enemyModel.enemy_type == 13)
            {
                vp_TargetEvent.Send(m_enemyModel.gameObject, EventName.BOSS_HURT, vp_TargetEventOptions.DontRequireReceiver);
            }

            //通关特殊处理 击杀最后一只怪会非常顺滑
            if (damage.Type == DamageInfo.DamageType.PlayerBullet)
            {
                // Only a killing player bullet can take the final-shot path. Its conditions are
                // the last enemy, mode 4 with no type 9 enemies left, the listed enemy types in
                // adventure mode 6, and type 28 in async PvP.
                if (m_CurrentHealth <= 0)
                {
                    if (vp_GlobalEventReturn<bool>.Send(EventName.ISLASTENMEY)
                        || (GameModeManager.GameMode == 4 && vp_GlobalEventReturn<int, int>.Send(EventName.ENEMY_TYPE_COUNT, 9) == 0) || (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GameModeManager.GameMode == 6 && (m_enemyModel.enemy_type == 14 || m_enemyModel.enemy_type == 15 || m_enemyModel.enemy_type == 13 || m_enemyModel.enemy_type == 25) || (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn && m_enemyModel.enemy_type == 28)))
                    {
                        // The real bullet is hidden here, and the hit is passed on through
                        // BULLETTARGET instead.
                        damage.AttackItem.renderer.enabled = false;
                        
                        if (m_playerData==null)
                        {
                            m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
                        }
                        
                        //死亡位置距离过近，会凭空消失一块
                        if (Vector3.Distance(m_playerData.transform.position,messageStu.hitPos)<10f)
                        {
                            // Within 10 units the hit is finished at once instead.
                            DelaySend(messageStu); 
                            return;
                        }
                        
                        // DelaySend is not called on this path; hit feedback and Die run later,
                        // when a LASTBULLETEND event hands a MessageStu back to
                        // EventLastbulletEnd.
                        vp_GlobalEvent <object>.Send(EventName.BULLETTARGET, messageStu);

                        vp_GlobalEvent.Send(EventName.LASTBULLET);
                        vp_GlobalEvent.Send(EventName.FIREUP);
                        vp_GlobalEvent<GameObject>.Send(EventName.ENEMYTARGET, gameObject);
                        return;
                    }
                }
            }

            // Every other enemy hit is finished immediately.
            DelaySend(messageStu); 
        }
        else
        {
            // Other layers only lower the local counter and never die here.
            m_CurrentHealth = Mathf.Max(m_CurrentHealth - damage.DamageF, 0);
        }
    }

    /// <summary>
    /// 计算伤害
    /// </summary>
    private void GetDamage(DamageInfo damage,BattleUtil.AttackStu attackStu)
    {
        float def = GetDef(damage);//防御

        //取出需要计算的属性
        BattleUtil.Instance.GetAttackStu(damage, attackStu);
        // Defense is subtracted with a floor of 1 before scaling. Example: attack 20, defense 5,
        // weight 1.5 and crit 2 give 15 × 1.5 × 2 = 45, while attack 3 against defense 10 still
        // gives 1 × weight × crit.
        float f = Mathf.Max(attackStu.attack - def, 1) * attackStu.attackWeight * attackStu.critDamage;
        if (damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.EnemyBullet || damage.Type == DamageInfo.DamageType.PartnerBullet)
            f += UnityEngine.Random.Range(0, 3);
        damage.DamageF = f;
    }

    private float GetDef(DamageInfo damage)
    {
        float def = 0;
        // Only player and enemy bullets meet defense; partner bullets, explosions and all other
        // types use 0.
        if (damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.EnemyBullet)
        {
            int layer = damage.Hit.hit.gameObject.layer;
            if (layer == Layers.Enemy || layer == Layers.People)
            {
                def = GetEnemyDef(damage);
            }
            else if (layer == Layers.Police)
            {
                def = GetPlayerDef(damage);
            }
        }
        return def;
    }

    float GetPlayerDef(DamageInfo damage)
    {
        float def;
		if (damage.Hit.hit.GetComponent<HitPoint> ()) {
			// Player defense is the per-part factor times total defense; HitPoint marks the head,
			// BodyPoint the body, and anything else counts as limbs.
			def = m_playerData.HeroData1.hero_cur_def_head * m_playerData.HeroData1.hero_total_def;
		} else if (damage.Hit.hit.GetComponent <BodyPoint> ()) {
			def = m_playerData.HeroData1.hero_cur_def_body * m_playerData.HeroData1.hero_total_def;
		} else {
			def = m_playerData.HeroData1.hero_cur_def_limbs * m_playerData.HeroData1.hero_total_def;
		}
        return def;
    }

    float GetEnemyDef(DamageInfo damage)
    {
        float def;
        // Enemy defense uses the model's per-part values directly, with the part chosen the same
        // way.
        if (damage.Hit.hit.GetComponent<HitPoint>())
        {
            def = m_enemyModel.Enemy_def_head;
        }
        else if (damage.Hit.hit.GetComponent<BodyPoint>())
        {
            def = m_enemyModel.Enemy_def_body;
        }
        else
        {
            def = m_enemyModel.Enemy_def_limbs;
        }
        return def;
    }

    void HitPlayerVoice()
    {
        // Range(1,3) yields 1 or 2. On 2 the first clip plays and another call is scheduled 0.25 s
        // later, so the sound can repeat with halving odds; on 1 the second clip plays and the
        // chain ends.
        int iValue = UnityEngine.Random.Range(1, 3);
        if (iValue % 2 == 0)
        {
            TimerUtil.In(0.25f, new TimerUtil.Callback(HitPlayerVoice));
            AudioMusicManager.Play3DEffectByID("hit_player1", audio, false);
        }
        else
        {
            AudioMusicManager.Play3DEffectByID("hit_player2", audio, false);
        }
        
    }

    void EventLastbulletEnd(object ms)
    {
        // Null payloads are ignored.
        if (ms!=null)
        {
            DelaySend(ms); 
        }
    }

    void DelaySend(object mso)
    {
        // The payload must be a boxed MessageStu; anything else throws when it is unboxed.
        MessageStu ms = (MessageStu)mso;
        DamageInfo damage = ms.damage;

        if (damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.PartnerBullet)
        {
            Transform root = damage.AttackItem;
            //视图命中
            vp_TargetEvent<DamageInfo>.Send(root, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);
        }

        //创建底下横条
        int iscrit = ms.iscrit;
        float hitDamgeF = ms.damage.DamageF;
        Vector3 hitPos = ms.hitPos;
        // Only hits from PlayerData sources raise the hit event; partner hits still get the bullet
        // effect above.
        if (DamageInfo.IsPlayer(damage.AttackSource))
        {
            vp_TargetEvent<int, float, Vector3>.Send(this.m_enemyModel.gameObject, EventName.PLAYERHITENEMY, iscrit, hitDamgeF, hitPos, vp_TargetEventOptions.DontRequireReceiver);
        }

        //死亡
        if ( m_CurrentHealth <= 0 )
        {
            // Health is read at this moment rather than from the message, so a delayed send checks
            // for death against current health.
            Die(iscrit, damage);
        }
    }

    private void Die(int iscrit, DamageInfo damageInfo)
    {
        // Kill credit is only tracked in PvE: the enemy's enemy_points value goes to the partner's
        // PveRoleData or to the first player-team entry.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            
            ObscuredInt scores = enemy.Instance().getIntById(m_enemyModel.enemy_ID, "enemy_points");
            if (DamageInfo.IsPartner(damageInfo.AttackSource))
            {
                PartnerManager partnerManager = damageInfo.AttackSource as PartnerManager;
                EnemyModel enemyModel = partnerManager.PartnerData;
                if (enemyModel)
                {
                    enemyModel.PveRoleData.m_kill++;
                    enemyModel.PveRoleData.m_score += scores;
                    
                    if (FunctionSwitch.m_isDebug)
                    {
                        vp_GlobalEvent<PveRoleData>.Send(EventName.REFRESH_PVE_DEBUG, enemyModel.PveRoleData);   
                    }
                }
            }
            else if (DamageInfo.IsPlayer(damageInfo.AttackSource))
            {
                PveRoleData pvePlayer = PveManager.Instance.PlayerTeam[0];
                pvePlayer.m_kill++;
                pvePlayer.m_score += scores;
                
                if (FunctionSwitch.m_isDebug)
                {
                    vp_GlobalEvent<PveRoleData>.Send(EventName.REFRESH_PVE_DEBUG, PveManager.Instance.PlayerTeam[0]);   
                }
            }

            vp_GlobalEvent.Send(EventName.PVE_REFRESH_SCORE);
        }

        // The model's Dead runs in every mode whenever a model is loaded.
        if (m_enemyModel)
        {
            m_enemyModel.Dead(iscrit, damageInfo);
        }

    }

   protected virtual void OnDestroy()
    {
        // Fresh delegates still remove the registered ones, because delegates with the same target
        // and method compare equal.
        vp_TargetEvent<DamageInfo>.Unregister(this.gameObject, EventName.DAMAGE, new Action<DamageInfo>(Damage));
        vp_TargetEvent<object>.Unregister(this.gameObject, EventName.LASTBULLETEND, new Action<object>(EventLastbulletEnd));
        vp_TargetEvent.Unregister(this.gameObject, EventName.RESURGENCE, new Action(RestBlood));
        vp_TargetEvent<float>.Unregister(this.gameObject, EventName.ADDENEMYHP, new Action<float>(AddEnemyHp));
    }

}
