/*
 * Runs an enemy's storm attack in three timed phases. InitSkill stores the timings, scale, damage
 * and owner and schedules ShowWarning. ShowWarning picks a target, turns toward it and places a
 * warning effect stretched to the skill scale. When the warning time ends, Destroy removes the
 * warning and spawns the storm effect. Update then deals area damage every frame until the
 * duration runs out, and finally returns this object and the effect to ResoucesLoading.
 */
using UnityEngine;

public class StormSkill : MonoBehaviour
{
    private Transform m_player;

    private float m_earlyDuration;
    private float m_skillDuration;
    private float m_skillScale;
    private bool m_skilling;
    private float m_skillDamage;
    private EnemyModel m_own;

    private GameObject m_effect;
    private AudioSource m_audio;

    private void Awake()
    {
        m_audio = GetComponent<AudioSource>();
    }

    public void InitSkill(float earlyBt, float earlyDt, float skillDt, float skillScale, float skillDamage, EnemyModel own)
    {
        m_earlyDuration = earlyDt;
        m_skillDuration = skillDt;
        m_skillScale = skillScale;

        m_skilling = false;

        m_skillDamage = skillDamage;
        m_own = own;

        TimerUtil.In(earlyBt, ShowWarning);
    }

    //展示警告
    private void ShowWarning()
    {
        // If no target is found or the sheet has no "warn" entry, no warning timer is set, so
        // Destroy never runs and the skill never starts.
        m_player = GameModeManager.Instance.GetEnemyTarget(3, m_own.enemy_type, EnemyModel.E_PVP_TEAM.None);
        if (m_player != null)
        {
            Vector3 lookAtVector = m_player.position - transform.position;
            Quaternion lookRotation = Quaternion.LookRotation(lookAtVector);
            transform.rotation = lookRotation;

            string warn_effect;
            bool got = EnemyEffectSheet.EffectSheet.TryGetValue("warn", out warn_effect);
            if (got)
            {
                GameObject ef_warn = Instantiate(Resources.Load<Object>(warn_effect)) as GameObject;
                // The warning sits at the owner's first body point, at the target's height, facing
                // the target, and is stretched along x by the skill scale.
                ef_warn.transform.position = new Vector3(m_own.BodyPoint[0].transform.position.x, m_player.position.y, m_own.BodyPoint[0].transform.position.z);
                ef_warn.transform.LookAt(m_player);
                ef_warn.transform.localScale = new Vector3(m_skillScale, 1f, 1f);

                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                {
                    //预警协战伙伴
                    CoversManager.Instance.WarnningPartners(m_player.position, 2.5f);
                }
                TimerUtil.In(m_earlyDuration, Destroy, ef_warn);
            }
        }
    }

    /// <summary>
    /// Inside this class a bare Destroy(GameObject) call would resolve to this method, so the
    /// Object. prefix is needed to reach Unity's destroy.
    /// </summary>
    private void Destroy(object obj)
    {
        //销毁警示特效
        GameObject warn_obj = (GameObject)obj;
        Object.Destroy(warn_obj);
        TimerUtil.CancelAll("ShowWarning");
        //开始技能
        m_skilling = true;
        // Enemy type 22 parents its storm effect to the owner's HitPoint so it follows the owner;
        // other types place a slash effect once at the owner's pose.
        if (m_own.enemy_type == 22)
        {
            m_effect = ResoucesLoading.Instance.Instantiate("ef_M_zombie_boss1@storm");
            m_effect.transform.SetParent(m_own.HitPoint.transform);
            m_effect.transform.localPosition = Vector3.zero;
            m_effect.transform.localScale = Vector3.one;
            m_effect.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            m_effect = ResoucesLoading.Instance.Instantiate("ef_dunwang@slash_1");
            m_effect.transform.position = m_own.transform.position;
            m_effect.transform.rotation = m_own.transform.rotation;
        }
        m_effect.gameObject.SetActive(true);
        AudioMusicManager.PlayEffectByID("Boss_Skill_Storm");
    }

    private void Update()
    {
        if (!m_skilling)
        {
            return;
        }
        // On the first frame the remaining duration is below zero, the skill stops, both objects
        // go back to ResoucesLoading and the sound stops.
        if (m_skillDuration < 0)
        {
            m_skilling = false;
            ResoucesLoading.Instance.Remove(transform);

            m_effect.gameObject.SetActive(false);
            ResoucesLoading.Instance.RestParent(m_effect.transform);
            ResoucesLoading.Instance.Remove(m_effect.transform);
            AudioMusicManager.StopEffectByID("Boss_Skill_Storm");
            return;
        }
        // Damage is applied once per frame, so the number of hits grows with frame rate.
        m_skillDuration -= Time.deltaTime;
        FireSkill();
    }

    //技能伤害
    void FireSkill()
    {
        float distance = Vector3.Distance(m_player.position, transform.position);
        DamageInfo damageInfo = new DamageInfo(this, DamageInfo.DamageType.ZombieStorm, transform, m_skillDamage);
        // PvE mode uses the PveBlockers mask; any other mode uses only the Police layer bit.
        int layerMask = GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve ? Layers.Mask.PveBlockers : 1 << Layers.Police;
        BattleUtil.AttackMulti(damageInfo, m_skillScale, layerMask, distance);
    }
}
