/*
 * Drives the drone's active skill button in combat. On Start it fetches the player data, reads the
 * current drone's skill cooldown, duration and level-scaled effect from the uac and uac_skill
 * tables, and sets the icon. It also applies the passive, perk and blood/defense buffs once. A
 * click starts both timers, applies the active buff and shows the effect through global events.
 * Update counts the timers down each frame, drains the progress image, and removes the buff and
 * hides the effect and text when the duration ends.
 */
using UnityEngine;
using UnityEngine.UI;
using LogSystem;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class DroneSkill : MonoBehaviour
{
	private Image m_progress;
	private Image m_icon;

	private ObscuredInt m_droneID = 0;
	private ObscuredFloat m_skillCDTime = 0;
	private ObscuredFloat m_skillDuration = 0;
	private ObscuredFloat m_activeEffect = 0;
	private ObscuredFloat m_passiveEffect = 0;

	private ObscuredFloat m_skillCD = 0;
	private ObscuredFloat m_skillDur = 0;
	private Button m_releaseButton;

	private PlayerData m_playerdata;

	void Awake ()
	{
		// Awake expects children named "iconImage" and "item_progress" and a Button on this same
		// object; the click listener is wired here once.
		m_icon = transform.Find("iconImage").GetComponent(typeof(Image)) as Image;
		m_progress = transform.Find("item_progress").GetComponent (typeof(Image)) as Image;
		m_releaseButton = gameObject.GetComponent(typeof(Button)) as Button;
		m_releaseButton.onClick.AddListener (ReleaseSkillClick);
	}

	//获得技能信息
	void GetSkillInfo()
	{
		m_droneID = SaveManager.Instance.CurDrone ();
		ObscuredString strSkillId = uac.Instance ().getById (m_droneID.ToString (), "uac_skill_active");
		//技能CD时间
		m_skillCDTime = uac_skill.Instance().getFloatById(strSkillId,"uac_skill_active_cd");
		//技能持续时间
		m_skillDuration = uac_skill.Instance().getFloatById(strSkillId,"uac_skill_active_time");
		//主动技能效果和等级挂钩
		int uacLv = (ObscuredInt)SaveManager.Instance.LoadDroneData (m_droneID);
		// The active effect is the per-level step times the drone's level, e.g. a step of 0.05 at
		// level 4 gives 0.2.
		m_activeEffect = uac_skill.Instance().getFloatById(strSkillId,"uac_skill_active_step") * uacLv;
		//UI显示
		if (m_icon != null) {
			ObscuredString strIcon = uac_skill.Instance().getById(strSkillId,"uac_skill_active_fight");
			m_icon.sprite = IconManager.Instance.GetSpriteByImgName (strIcon);
			m_icon.SetNativeSize ();
		}

		ReleasePassiveSkill ();
		AddPerkBuff ();
		RaiseBloodAndDefense ();
	}

	//添加被动技能
	void ReleasePassiveSkill()
	{
		m_playerdata.AddDronePassiveBuff ();
	}
	//添加特性技增益
	void AddPerkBuff()
	{
		// Perk keys are "DronePerk" plus drone ID plus slot 1 to 3, e.g. "DronePerk2012" for drone
		// 201 slot 2; the loop stops at the first empty slot, so slots after a gap are not read.
		for (int perkIndex = 0; perkIndex < 3; perkIndex++) {
			ObscuredString perkID = PlayerPrefs.GetString(string.Format("DronePerk{0}{1}", m_droneID.ToString(), (perkIndex + 1).ToString()));
			if (string.IsNullOrEmpty (perkID)) {
				break;
			}
			m_playerdata.AddDronePerkBuff (perkID);
		}
	}
    void RaiseBloodAndDefense()
    {
        m_playerdata.RaiseBloodAndDefense();
    }

    // Use this for initialization
    void Start ()
	{
        // Must run before GetSkillInfo, because the passive, perk and stat buffs applied there all
        // go through m_playerdata.
        m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
		GetSkillInfo ();
		m_progress.fillAmount = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (PlayerDataManager.GetInstance ().m_IsGameOver) {
			return;
		}
		if (m_skillCD > 0) {
			m_skillCD -= Time.deltaTime;
			// The fill is remaining cooldown over full cooldown, e.g. 3 s left of 12 gives 0.25,
			// so the bar drains from full to empty.
			m_progress.fillAmount = (float)m_skillCD / (float)m_skillCDTime;
		}
		if (m_skillDur > 0) {
			m_skillDur -= Time.deltaTime;
			// Runs once when the duration crosses zero, removing the buff with the same effect
			// value that the click applied.
			if (m_skillDur <= 0) {
				m_playerdata.AddDroneActiveBuff (false, m_activeEffect);
				vp_GlobalEvent<ObscuredBool,ObscuredString>.Send(EventName.SHOW_DRONE_SKILL_TEXT,false,string.Empty);
				vp_GlobalEvent<ObscuredBool>.Send(EventName.SHOW_DRONE_SKILL_EFFECT,false);
			}
		}
	}

	//点击释放技能
	void ReleaseSkillClick ()
	{
		// Clicks are ignored while the cooldown is still running.
		if (m_skillCD > 0) {
			return;
		}
		m_skillCD = m_skillCDTime;
		m_skillDur = m_skillDuration;
		m_playerdata.AddDroneActiveBuff (true,m_activeEffect);
		vp_GlobalEvent<ObscuredBool>.Send(EventName.SHOW_DRONE_SKILL_EFFECT,true);
		// Debug builds only: drone 101 shows the raw effect value, drones 201–203 show it as a
		// percentage (0.15 gives "15%"), and any other drone gets a null effect string.
		if (FunctionSwitch.m_isDebug) {
			ObscuredString strEffect = null;
			if (m_droneID == 101) {
				strEffect = m_activeEffect.ToString();
			} else if (m_droneID == 201 || m_droneID == 202 || m_droneID == 203) {
				strEffect = string.Format("{0}%",((float)m_activeEffect * 100).ToString());
			}
			ObscuredString strDroneSkillId = uac.Instance ().getById (m_droneID.ToString(), "uac_skill_active");
			ObscuredString str = string.Format ("{0}{1}{2}，持续时间：{3}秒", uac_skill.Instance ().getById (strDroneSkillId, "uac_skill_active_describe1"), strEffect, uac_skill.Instance ().getById (strDroneSkillId, "uac_skill_active_describe2"), m_skillDuration.ToString ());
			vp_GlobalEvent<ObscuredBool,ObscuredString>.Send(EventName.SHOW_DRONE_SKILL_TEXT,true,str);
		}
	}

	/// <summary>
	/// Restarts the full cooldown and shows a full bar without applying any buff.
	/// </summary>
	public void RefreshFillAmount ()
	{
		m_skillCD = m_skillCDTime;
		m_progress.fillAmount = (float)m_skillCD / (float)m_skillCDTime;
	}
}
