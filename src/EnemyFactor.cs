//////////////////////////////////////////////////////////////
/***
 * 
 * 设置敌人属性的脚本
 * 根据敌人类型，获取对应强度的属性
***/
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using BattleClass;



/// <summary>
/// Receives an EnemyModel through an event aimed at this object and rewrites its stats for the
/// current mode. The multiplier fields below are filled only in asynchronous PvP mode; otherwise
/// they keep their default zero unless set through the properties.
/// </summary>
public class EnemyFactor : MonoBehaviour
{

    /// <summary>
    /// The eight multipliers are ObscuredFloat values from the anti-cheat library, kept obscured in
    /// memory. Each one is multiplied by the player's power to give one enemy stat.
    /// </summary>
    ObscuredFloat m_nItemPowerF;         //投掷物对士兵的倍率
    ObscuredFloat m_nWeaponAttackF;      //武器对士兵的倍率
    ObscuredFloat m_nSnipeAttackF;       //狙击对士兵的倍率
    ObscuredFloat m_cannonAttackF;       //炮塔伤害倍率

    ObscuredFloat m_nDefendF;            //防御倍率
    ObscuredFloat m_normalBloodF;        //血量倍率
    ObscuredFloat m_cannonBloodF;        //炮塔血量倍率
    ObscuredFloat m_mainBloodF;          //主建筑血量倍率


    public ObscuredFloat NItemPowerF
    {
        get { return m_nItemPowerF; }
        set { m_nItemPowerF = value; }
    }

    public ObscuredFloat NWeaponAttackF
    {
        get { return m_nWeaponAttackF; }
        set { m_nWeaponAttackF = value; }
    }

    public ObscuredFloat NSnipeAttackF
    {
        get { return m_nSnipeAttackF; }
        set { m_nSnipeAttackF = value; }
    }

    public ObscuredFloat CannonAttackF
    {
        get { return m_cannonAttackF; }
        set { m_cannonAttackF = value; }
    }

    public ObscuredFloat NDefendF
    {
        get { return m_nDefendF; }
        set { m_nDefendF = value; }
    }

    public ObscuredFloat NormalBloodF
    {
        get { return m_normalBloodF; }
        set { m_normalBloodF = value; }
    }

    public ObscuredFloat CannonBloodF
    {
        get { return m_cannonBloodF; }
        set { m_cannonBloodF = value; }
    }

    public ObscuredFloat MainBloodF
    {
        get { return m_mainBloodF; }
        set { m_mainBloodF = value; }
    }

    #region MonoBehaviour functions
    /// <summary>
    /// Registering in Awake and removing in OnDestroy use the same gameObject, event name and
    /// handler, so the handler is dropped when this object is destroyed.
    /// </summary>
    public void Awake()
    {
        Register();
    }

    public void OnDestroy()
    {
        Unregister();
    }
    #endregion

    #region public function

    public void Register()
    {
        vp_TargetEvent<EnemyModel>.Register(gameObject, EventName.SET_ENEMY_OTHER_DATA, SetEnemyOtherData);
    }

    public void Unregister()
    {
        vp_TargetEvent<EnemyModel>.Unregister(gameObject, EventName.SET_ENEMY_OTHER_DATA, SetEnemyOtherData);
    }

    #endregion


    #region private function
    void SetEnemyOtherData(EnemyModel e)
    {
        // In infinite mode, HP and attack grow by 2% per level above 66. A count of 116 gives 1 +
        // 0.02 * 50 = 2, which doubles both stats; any count at or below 66 is raised to 66 by
        // Mathf.Max and leaves the stats unchanged.
        if(GlobalLevelData.Instance.CurModeType== EN_MODETYPE.E_Infinite)
        {
            int nUnit = Mathf.Max(66, (int)GlobalLevelData.Instance.GetScrollLevelCount());
            e.enemy_HP = e.enemy_HP * (1 + 0.02f * (nUnit - 66));
            // Current HP is reset after each change to max HP so the enemy starts at full health.
            e.Enemy_CurrentHp = e.enemy_HP;
            e.enemy_atk = e.enemy_atk * (1 + 0.02f * (nUnit - 66));
        }
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            dataconfig.PVP_factor _PvpFactor = PVPData.Instance.BaseFightData.Factor;
            float _extra = (float)(double)PVPData.Instance.BaseFightData.DefendExtra;
            m_nItemPowerF = _PvpFactor.enemy_item_demage;
            m_nWeaponAttackF = _PvpFactor.enemy_atk_demage;
            m_nSnipeAttackF = _PvpFactor.enemy_sniper_demage;
            // DefendExtra raises defense and the three HP factors but not the damage factors. An
            // extra of 0.5 makes each of those four 1.5 times its table value.
            m_nDefendF = _PvpFactor.enemy_defense* (1 + _extra);
            m_normalBloodF = _PvpFactor.enemy_hp * (1 + _extra);
            m_cannonAttackF = _PvpFactor.enemy_connon_demage;
            m_cannonBloodF = _PvpFactor.enemy_connon_hp * (1 + _extra);
            m_mainBloodF = _PvpFactor.enemy_fort_hp * (1 + _extra);

            ObscuredFloat _playerPower = PVPData.Instance.BaseFightData.Power;

            // The lower and upper bounds are set to the same value, so item damage is a fixed
            // amount.
            e.ItemData.Item_damage_lower = _playerPower * m_nItemPowerF;
            e.ItemData.Item_damage_upper = _playerPower * m_nItemPowerF;

            // Order matters: the general weapon and item values are written first, then
            // overwritten for enemy type 3 with the sniper factor and for type 27 with the cannon
            // factor.
            e.WpnPower = _playerPower * m_nWeaponAttackF;
            if (e.enemy_type == 3)
            {
                e.WpnPower = _playerPower * m_nSnipeAttackF;
            }
            if (e.enemy_type == 27)
            {
                e.ItemData.Item_damage_lower = _playerPower * CannonAttackF;
                e.ItemData.Item_damage_upper = _playerPower * CannonAttackF;
            }
            // The part-specific defenses are set to -1, and a single defense value is then derived
            // from player power.
            e.Enemy_def_body =-1;
            e.Enemy_def_head = -1;
            e.Enemy_def_limbs =-1;

            e.Enemy_def = _playerPower * m_nDefendF;
            // Mathf.Max keeps HP at 1 or more, for example when power or the factor is 0. Types 27
            // and 28 then replace this HP with one based on the cannon or main-building factor.
            e.enemy_HP = Mathf.Max(1, _playerPower * m_normalBloodF);
            e.Enemy_CurrentHp = e.enemy_HP;
            if (e.enemy_type == 27)
            {
                e.enemy_HP = Mathf.Max(1,_playerPower * m_cannonBloodF);

                e.Enemy_CurrentHp = e.enemy_HP;
            }
            if (e.enemy_type == 28)
            {
                e.enemy_HP =  Mathf.Max(1,_playerPower * m_mainBloodF);
                e.Enemy_CurrentHp = e.enemy_HP;
            }
            
            // The "playername" placeholder in the name becomes the defender's name followed by the
            // possessive 的.
            e.enemy_name = e.enemy_name.Replace("playername", PVPData.Instance.DefenderInfo.m_name + "的");




        }
    }



    #endregion
}
