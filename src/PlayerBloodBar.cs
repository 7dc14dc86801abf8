/*
 * Drives the player's health bar from global events. Every change goes through UpdateProgress,
 * which sets the image fill to current over maximum health and prints both values as whole
 * numbers. The maximum is kept in m_maxHp. FullHp reads it from the registered PlayerData and also
 * restores that player's current health.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗界面上玩家的血条: 受伤时(UPDATEPROGRESS 当前血量)跟着变, PVE 换了血量上限(SET_MAX_HP)时换上限,
/// 关卡结束恢复满血(SETPLAYERHP)和复活(RESURGENCE)时回满. blood 的填充比例是血量/上限, hpText 显示 "血量/上限".
/// </summary>
public class PlayerBloodBar : MonoBehaviour
{
    private Image m_blood;
    private Text m_hpText;
    private float m_maxHp;

    void Awake()
    {
        // Child objects named blood and hpText must exist, or Awake throws.
        m_blood = transform.Find("blood").GetComponent<Image>();
        m_hpText = transform.Find("hpText").GetComponent<Text>();
        vp_GlobalEvent<float>.Register(EventName.UPDATEPROGRESS, UpdateProgress);
        vp_GlobalEvent<float>.Register(EventName.SET_MAX_HP, SetMaxHp);
        vp_GlobalEvent.Register(EventName.SETPLAYERHP, FullHp);
        vp_GlobalEvent.Register(EventName.RESURGENCE, FullHp);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<float>.Unregister(EventName.UPDATEPROGRESS, UpdateProgress);
        vp_GlobalEvent<float>.Unregister(EventName.SET_MAX_HP, SetMaxHp);
        vp_GlobalEvent.Unregister(EventName.SETPLAYERHP, FullHp);
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, FullHp);
    }

    void Start()
    {
        FullHp();
    }

    /// <summary>
    /// 满血: 上限取玩家本场的 hero_total_HP(PVE 由 SET_MAX_HP 写回), 关卡结束时玩家也回满.
    /// </summary>
    void FullHp()
    {
        // Null when no PlayerData has registered GETPLAYERDATA; in that case the bar keeps its old
        // values.
        PlayerData player = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        if (player == null)
        {
            return;
        }
        m_maxHp = player.HeroData1.hero_total_HP;
        player.Hero_CurHP = player.HeroData1.hero_total_HP;
        UpdateProgress(m_maxHp);
    }

    void SetMaxHp(float maxHp)
    {
        m_maxHp = maxHp;
        UpdateProgress(maxHp);
    }

    void UpdateProgress(float hp)
    {
        // Example: hp 50 with a max of 200 fills 0.25. A max of 0 shows an empty bar instead of
        // dividing by zero. The text casts truncate, so 49.9 shows as 49.
        m_blood.fillAmount = m_maxHp > 0 ? Mathf.Clamp01(hp / m_maxHp) : 0;
        m_hpText.text = (int)hp + "/" + (int)m_maxHp;
    }
}
