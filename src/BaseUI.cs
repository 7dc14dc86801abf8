/*
 * Drives a base screen that shows the player's base level, experience, combat power, energy-stone
 * bonuses and levels, division, and attack and defense records, and routes its buttons to the
 * upgrade, finance, PvP, shop and weapon-composition features. Awake caches every child widget by
 * hierarchy path and spawns two effect instances. OnEnable copies BaseManager's cached server data
 * into fields through RefreshBaseData, wires button listeners and event handlers, and OnDisable
 * removes them again. RefreshInterface writes those fields and table lookups to the widgets and
 * reruns after upgrades and player-data changes. Opening the upgrade or finance panel closes the
 * other and slides the energy buttons left, closing slides them back, and m_canShift records
 * whether they are currently slid.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Collections.Generic;

public class BaseUI : MonoBehaviour
{
	private Text m_nameText = null;
	private Text m_baseLvText = null;
	private Text m_combatPowerText = null;
	private Text m_baseAttackBonusText = null;
	private Text m_baseDefenseBonusText = null;
	private Text m_attackEnergyBonusText = null;
	private Text m_DefenseEnergyBonusText = null;
	private Text m_attackEnergyLvText = null;
	private Text m_defenseEnergyLvText = null;
	private Text m_rankText = null;
	private Text m_scoreText = null;
	private Text m_attackWinText = null;
	private Text m_attackWinRatioText = null;
	private Text m_defenseWinText = null;
	private Text m_defenseWinRatioText = null;
	private Text m_financeLvText = null;

	private Image m_baseImage = null;
	private Image m_divisionLogoImage = null;
	private Image m_divisionTypeImage = null;
	private Image m_divisionLvImage = null;
	private Image m_baseExpImage = null;

	private Button m_attackEnergyButton = null;
	private Button m_defenseEnergyButton = null;
	private Button m_PVP_Button = null;
	private Button m_shopButton = null;
	private Button m_weaponCompositionButton =  null;
	private Button m_financeButton = null;

	private GameObject m_weaponCompositionRedGo = null;
	private GameObject m_netError = null;
	private GameObject m_logPanel = null;
	private GameObject m_upgradePanel = null;
	private GameObject m_financePanel = null;
	private GameObject m_root = null;
	private GameObject m_attackCanUpgrade = null;
	private GameObject m_defenseCanUpgrade = null;
	private GameObject m_attackUpgradeEffect = null;
	private GameObject m_defenseUpgradeEffect = null;
	private GameObject m_financeNotice = null;
	/// <summary>
	/// Must be assigned before Awake runs, because Awake instantiates it twice, once under each
	/// energy button.
	/// </summary>
	public GameObject EffectPrefab = null;
	/// <summary>
	/// Cached copies of the server's player and base info, written by RefreshPlayerInfo and
	/// RefreshBaseInfo and read by RefreshInterface.
	/// </summary>
	private string m_name = string.Empty; 
	private int m_score = 0;
	private int m_baseExp = 0;
	private int m_rank = 0;
	private int m_attackWin = 0;
	private int m_attackFail = 0;
	private int m_defenseWin = 0;
	private int m_defenseFail = 0;
	private double m_attackBonus = 0;
	private double m_defenseBonus = 0;
	private int m_baseLevel = 0;
	private int m_maxShowNum = 5;
	/// <summary>
	/// True while the energy buttons sit at their home position; ShiftPosition(true) moves them
	/// only while this is true and then clears it.
	/// </summary>
	private bool m_canShift = false;

	private BaseRob m_baseRobPanel = null;

	private void Awake()
	{
		// Every lookup below is relative to this object, so the child hierarchy must match these
		// paths exactly; a missing child makes Find return null and the following access throws.
		m_root = transform.Find("Panel").gameObject;


		m_nameText = transform.Find("Panel/BasePanel/InfoPanel/NamePanel/Name").GetComponent<Text>();
		m_baseLvText = transform.Find("Panel/BasePanel/InfoPanel/NamePanel/BaseLevel").GetComponent<Text>();
		m_combatPowerText = transform.Find("Panel/BasePanel/InfoPanel/DataPanel/CombatPower").GetComponent<Text>();
		m_baseAttackBonusText = transform.Find("Panel/BasePanel/InfoPanel/DataPanel/BaseAttackBonus").GetComponent<Text>();
		m_baseDefenseBonusText = transform.Find("Panel/BasePanel/InfoPanel/DataPanel/BaseDefenseBonus").GetComponent<Text>();
		m_attackEnergyBonusText = transform.Find("Panel/BasePanel/InfoPanel/DataPanel/EnergyAttackBonus").GetComponent<Text>();
		m_DefenseEnergyBonusText = transform.Find("Panel/BasePanel/InfoPanel/DataPanel/EnergyDefenseBonus").GetComponent<Text>();
		m_attackEnergyLvText = transform.Find("Panel/AttackEnergyButton/Level").GetComponent<Text>();
		m_defenseEnergyLvText = transform.Find("Panel/DefenseEnergyButton/Level").GetComponent<Text>();
		m_rankText = transform.Find("Panel/BasePanel/DivisionPanel/Rank").GetComponent<Text>();
		m_scoreText = transform.Find("Panel/BasePanel/DivisionPanel/ScoreText").GetComponent<Text>();
		m_attackWinText = transform.Find("Panel/LogPanel/ReportPanel/AttackWin").GetComponent<Text>();
		m_attackWinRatioText = transform.Find("Panel/LogPanel/ReportPanel/AttackWinRatio").GetComponent<Text>();
		m_defenseWinText = transform.Find("Panel/LogPanel/ReportPanel/DefenseWin").GetComponent<Text>();
		m_defenseWinRatioText = transform.Find("Panel/LogPanel/ReportPanel/DefenseWinRatio").GetComponent<Text>();
		m_financeLvText = transform.Find("Panel/FinanceButton/LvText").GetComponent<Text>();

		m_baseImage = transform.Find("Panel/BasePanel").GetComponent<Image>();
		m_divisionLogoImage = transform.Find("Panel/BasePanel/DivisionPanel/DivisionLogo").GetComponent<Image>();
		m_divisionTypeImage = transform.Find("Panel/BasePanel/DivisionPanel/DivisionType").GetComponent<Image>();
		m_divisionLvImage = transform.Find("Panel/BasePanel/DivisionPanel/DivisionLv").GetComponent<Image>();
		m_baseExpImage = transform.Find("Panel/BasePanel/InfoPanel/NamePanel/BaseExp").GetComponent<Image>();

		m_attackEnergyButton = transform.Find("Panel/AttackEnergyButton").GetComponent<Button>();
		m_defenseEnergyButton = transform.Find("Panel/DefenseEnergyButton").GetComponent<Button>();
		m_PVP_Button = transform.Find("Panel/LogPanel/PVP_Button").GetComponent<Button>();
		m_shopButton = transform.Find("Panel/HonorShopButton").GetComponent<Button>();
		m_weaponCompositionButton = transform.Find("Panel/WeaponCompositionButton").GetComponent<Button>();
		m_financeButton = transform.Find("Panel/FinanceButton").GetComponent<Button>();

		m_weaponCompositionRedGo = transform.Find("Panel/WeaponCompositionButton/redState").gameObject;
		m_netError = transform.Find("Panel/LogPanel/NetError").gameObject;
		m_logPanel = transform.Find("Panel/LogPanel").gameObject;
		m_upgradePanel = transform.Find("Panel/UpgradePanel").gameObject;
		m_financePanel = transform.Find("Panel/FinancePanel").gameObject;
		m_attackCanUpgrade = transform.Find("Panel/AttackEnergyButton/AttackCanUpgrade").gameObject;
		m_defenseCanUpgrade = transform.Find("Panel/DefenseEnergyButton/DefenseCanUpgrade").gameObject;
		m_financeNotice = transform.Find("Panel/FinanceButton/FinanceNotice").gameObject;

		// Each energy button gets its own effect instance parented under it, so UpgradeRefresh can
		// play the one matching the upgraded energy type.
		m_attackUpgradeEffect = Instantiate(EffectPrefab) as GameObject;
		m_attackUpgradeEffect.transform.SetParent(m_attackEnergyButton.transform);
		m_attackUpgradeEffect.transform.localPosition = new Vector3(0, 0, -16);
		m_defenseUpgradeEffect = Instantiate(EffectPrefab) as GameObject;
		m_defenseUpgradeEffect.transform.SetParent(m_defenseEnergyButton.transform);
		m_defenseUpgradeEffect.transform.localPosition = new Vector3(0, 0, -16);

		// The LogPanel object doubles as the BaseRob component used to clear the log and toggle
		// its logo.
		m_baseRobPanel = transform.Find("Panel/LogPanel").GetComponent<BaseRob>();
	}

	private void OnEnable()
	{
		// Runs before the panels are reset, and may already pop the robbed-notice board through
		// RefreshRobbedNotice.
		RefreshBaseData();



		// Resets to the default layout on every enable: log visible, upgrade and finance panels
		// hidden, buttons treated as unshifted.
		m_netError.SetActive(false);
		m_logPanel.SetActive(true);
		m_upgradePanel.SetActive(false);
		m_financePanel.SetActive(false);
		m_canShift = true;

		// These lambdas cannot be removed individually, which is why OnDisable clears each button
		// with RemoveAllListeners.
		m_attackEnergyButton.onClick.AddListener(()=>OpenUpgradePanel(BaseManager.EnergyType.AttackEnergy));
		m_defenseEnergyButton.onClick.AddListener(()=>OpenUpgradePanel(BaseManager.EnergyType.DefenseEnergy));
		m_PVP_Button.onClick.AddListener(GotoPVP);
		m_financeButton.onClick.AddListener(OpenFinancePanel);
		m_shopButton.onClick.AddListener(GetPlayerInfo);
		m_weaponCompositionButton.onClick.AddListener(WeaponComposition);

		m_weaponCompositionRedGo.SetActive(GlobalData.m_haveNewFrag);

		// OnDisable unregisters with fresh delegates built from the same methods on this instance;
		// such delegates compare equal, so the registrations are matched and removed.
		vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, new Action(OnBackMain));
		vp_TargetEvent<int>.Register(transform, EventName.REFRESH_FINANCE_LEVEL, new Action<int>(RefreshFinanceLevel));
		vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE,new vp_GlobalCallback(OnDataChange));
		m_attackUpgradeEffect.SetActive(false);
		m_defenseUpgradeEffect.SetActive(false);
	}

	private void OnDisable()
	{
		m_attackEnergyButton.onClick.RemoveAllListeners();
		m_defenseEnergyButton.onClick.RemoveAllListeners();
		m_PVP_Button.onClick.RemoveAllListeners();
		m_financeButton.onClick.RemoveAllListeners();
		m_shopButton.onClick.RemoveAllListeners();
		m_weaponCompositionButton.onClick.RemoveAllListeners();

		vp_TargetEvent.Unregister(transform,EventName.MAINMENUBACK, new System.Action(OnBackMain));
		vp_TargetEvent<int>.Unregister(transform, EventName.REFRESH_FINANCE_LEVEL, new Action<int>(RefreshFinanceLevel));
		vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE,new vp_GlobalCallback(OnDataChange));

		if (m_attackUpgradeEffect != null)
			m_attackUpgradeEffect.SetActive(false);
		if (m_defenseUpgradeEffect != null)
			m_defenseUpgradeEffect.SetActive(false);
	}



	/// <summary>
	/// Reloads both energies' material counts from the inventory before refreshing, so the
	/// can-upgrade markers compare against current amounts.
	/// </summary>
	private void OnDataChange()
	{
		BaseManager.Instance.AttackEnergy.MaterialNum = ItemManager.instance.getItemNumById(BaseManager.Instance.AttackEnergy.MaterialID);
		BaseManager.Instance.DefenseEnergy.MaterialNum = ItemManager.instance.getItemNumById(BaseManager.Instance.DefenseEnergy.MaterialID);
		RefreshInterface();
		// Awake does not run on an object that has never been active, so it is invoked by hand
		// when m_root is still null, letting RefreshEnergyStone work even if the upgrade panel was
		// never opened.
		if (m_upgradePanel.transform.GetComponent<BaseUpgrade>().m_root == null)
		{
			m_upgradePanel.transform.GetComponent<BaseUpgrade>().Awake();
		}
		m_upgradePanel.transform.GetComponent<BaseUpgrade>().RefreshEnergyStone(BaseManager.Instance.BaseEnergyType);
	}

	/// <summary>
	/// When the honor shop is showing, back only closes it and restores this screen; otherwise it
	/// leaves the screen, clears the log, and slides the buttons home if a panel had shifted them.
	/// </summary>
	public void OnBackMain()
	{
		if (MainFunc.HonorShop != null && MainFunc.HonorShop.activeInHierarchy)
		{
			m_root.SetActive(true);
			MainFunc.HonorShop.SetActive(false);
			DataReportManager.instance.ReportEnterReset();
		}
		else
		{
			MainFunc.back();
			m_baseRobPanel.ClearLog();
			if (!m_canShift)
				ShiftPosition(false);
		}
	}

	/// <summary>
	/// Closing the finance panel first resets the shift, so the net position stays shifted once.
	/// Example: finance open puts the buttons at x-67; CloseFinancePanel returns them to x, then
	/// ShiftPosition(true) moves them back to x-67.
	/// </summary>
	private void OpenUpgradePanel(BaseManager.EnergyType _type)
	{
		if (m_financePanel.activeInHierarchy)
		{
			CloseFinancePanel();
		}
		// Stored before refreshing so that a later UpgradeRefresh picks the effect for this same
		// energy type.
		BaseManager.Instance.BaseEnergyType = _type;

		m_upgradePanel.SetActive(true);
		m_upgradePanel.transform.GetComponent<BaseUpgrade>().RefreshEnergyStone(_type);
		ShiftPosition(true);
	}

	public void CloseUpgradePanel()
	{
		m_upgradePanel.SetActive(false);
		m_baseRobPanel.SwitchLogoState(true);
		// The flag is restored before ShiftPosition(false), which moves the buttons right without
		// checking it.
		m_canShift = true;
		ShiftPosition(false);
	}

	private void GotoPVP()
	{
		MainFunc.back();
		// MainFunc.back runs on every click, but the PvP animation and button events are sent only
		// when mode 201's LockState is not -1.
		if (SaveManager.Instance.ModeGroup[201].LockState != -1)
		{
			AudioMusicManager.PlayEffectByID("UI_button");
			vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_PvpAsyn);
			vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
		}
	}

	/// <summary>
	/// Plays the effect for the energy type last chosen in OpenUpgradePanel; for any other type no
	/// particle plays, but the sound, refresh and notice update still run.
	/// </summary>
	public void UpgradeRefresh()
	{
		ParticleSystem particle = null;
		switch (BaseManager.Instance.BaseEnergyType)
		{
			case BaseManager.EnergyType.AttackEnergy:
				m_attackUpgradeEffect.gameObject.SetActive(true);
				particle = m_attackUpgradeEffect.GetComponentInChildren<ParticleSystem>();
				break;
			case BaseManager.EnergyType.DefenseEnergy:
				m_defenseUpgradeEffect.gameObject.SetActive(true);
				particle = m_defenseUpgradeEffect.GetComponentInChildren<ParticleSystem>();
				break;
		}

		if (particle != null)
			particle.Play();
		
		AudioMusicManager.PlayEffectByID("UI_levelup_wpn", audio, 0f, false, false);
		RefreshInterface();
		GlobalShowUpgradeNotice();
	}

	/// <summary>
	/// Rebuilds every displayed value from the cached fields, the BaseManager energies and the
	/// level tables, deriving the base level from experience first because the bonus lookups and
	/// the experience bar are keyed by it.
	/// </summary>
	private void RefreshInterface()
	{
		m_nameText.text = m_name;
		m_baseLevel = PVP_PublicMethod.GetBaseLevel(m_baseExp);
		m_baseLvText.text = m_baseLevel.ToString();
		m_combatPowerText.text = PVP_PublicMethod.GetFightCapital().ToString();
		m_baseExpImage.fillAmount =  BaseManager.Instance.ImageFillAmount(m_baseLevel, m_baseExp);
		// Table values are fractions scaled to percent, for example 0.25 becomes "+25%".
		m_baseAttackBonusText.text = string.Format("+{0}%", PVP_base_level.Instance().getFloatById(m_baseLevel.ToString(), "atk_extra") * 100);
		m_baseDefenseBonusText.text = string.Format("+{0}%", PVP_base_level.Instance().getFloatById(m_baseLevel.ToString(), "defense_extra") * 100);
		m_attackEnergyBonusText.text = string.Format("+{0}%", PVP_energy_promote.Instance().getFloatById(BaseManager.Instance.AttackEnergy.EnergyID, "promote_number") * 100);
		m_DefenseEnergyBonusText.text = string.Format("+{0}%", PVP_energy_promote.Instance().getFloatById(BaseManager.Instance.DefenseEnergy.EnergyID, "promote_number") * 100);
		// The server-sent bonuses are pushed into PVPData as floats, separately from the
		// table-based bonus text above.
		PVPData.Instance.BaseAttackBonus = (float)m_attackBonus;
		PVPData.Instance.BaseDefenseBonus = (float)m_defenseBonus;

		m_rankText.text = m_rank.ToString();
		m_scoreText.text = m_score.ToString();
		m_attackWinText.text = string.Format("进攻战绩：{0}胜{1}负", m_attackWin, m_attackFail);
		m_defenseWinText.text = string.Format("防守战绩：{0}胜{1}负", m_defenseWin, m_defenseFail);
		// With no games played the ratio is shown as 0% instead of dividing by zero.
		if (m_attackWin + m_attackFail == 0)
		{
			m_attackWinRatioText.text = string.Format("胜率：{0}%", 0);
		}
		else
		{
			// The ratio is truncated, not rounded: 2 wins and 1 loss give 2/3*100 = 66.6, shown as
			// 66%.
			m_attackWinRatioText.text = string.Format("胜率：{0}%", (int)(((float)m_attackWin / (m_attackWin + m_attackFail)) * 100));
		}		
		if (m_defenseWin + m_defenseFail == 0)
		{
			m_defenseWinRatioText.text = string.Format("胜率：{0}%", 0);
		}
		else
		{
			m_defenseWinRatioText.text = string.Format("胜率：{0}%", (int)(((float)m_defenseWin / (m_defenseWin + m_defenseFail)) * 100));
		}
		m_attackEnergyLvText.text = string.Format("等级.{0}", PVP_energy_promote.Instance().getIntById(BaseManager.Instance.AttackEnergy.EnergyID, "energy_level"));
		m_defenseEnergyLvText.text = string.Format("等级.{0}", PVP_energy_promote.Instance().getIntById(BaseManager.Instance.DefenseEnergy.EnergyID, "energy_level"));
		// ShowUpgradeNotice also saves notice state 1 whenever it returns true, so this line has a
		// side effect beyond the marker.
		m_attackCanUpgrade.SetActive(ShowUpgradeNotice(BaseManager.Instance.AttackEnergy));
		m_defenseCanUpgrade.SetActive(ShowUpgradeNotice(BaseManager.Instance.DefenseEnergy));
		RefreshDivision();
	}

	private void RefreshDivision()
	{
		// The division index comes from the score alone and selects all three division sprites.
		int _division = PVP_PublicMethod.GetDivision(m_score);
		m_divisionLogoImage.sprite = PVP_PublicMethod.GetDivisionLogo(_division);
		m_divisionTypeImage.sprite = PVP_PublicMethod.GetDivisionType(_division);
		m_divisionLvImage.sprite = PVP_PublicMethod.GetDivisionTLv(_division);
	}

	/// <summary>
	/// Returns true only when the energy's cost_id is not -1 and its held material count reaches
	/// the cost; the true path also saves notice state 1, while the false paths leave the saved
	/// state untouched.
	/// </summary>
	private bool ShowUpgradeNotice(BaseEnergyData _energy)
	{
		int costID = PVP_energy_promote.Instance().getIntById(_energy.EnergyID, "cost_id");
		if (costID == -1)
		{
			return false;
		}

		if (_energy.MaterialNum < _energy.CostNum)
		{
			return false;
		}
		SaveManager.Instance.SaveNotice(1);
		return true;
	}

	/// <summary>
	/// Saves 1 when either energy's materials cover its cost and 0 otherwise; unlike
	/// ShowUpgradeNotice it does not look at cost_id, and it overwrites whatever ShowUpgradeNotice
	/// saved.
	/// </summary>
	private void GlobalShowUpgradeNotice()
	{
		if (BaseManager.Instance.AttackEnergy.MaterialNum >= BaseManager.Instance.AttackEnergy.CostNum ||
			BaseManager.Instance.DefenseEnergy.MaterialNum >= BaseManager.Instance.DefenseEnergy.CostNum)
		{
			SaveManager.Instance.SaveNotice(1);
		}
		else
		{
			SaveManager.Instance.SaveNotice(0);
		}
	}

	/// <summary>
	/// Hides both upgrade effects before switching to the shop opened by MainFunc.GotoNewShop.
	/// </summary>
	private void GetPlayerInfo()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		if (m_attackUpgradeEffect != null)
			m_attackUpgradeEffect.SetActive(false);
		if (m_defenseUpgradeEffect != null)
			m_defenseUpgradeEffect.SetActive(false);
		MainFunc.GotoNewShop(2);
	}

    /// <summary>
    /// On status 0 stores the honor value and starts the order-sync and shop chain; a non-zero
    /// status does nothing, and a failed deserialize shows a network error with code -2.
    /// </summary>
    private void OnGetPlayerInfo(uint cmd, byte[] content)
	{
        pvp.GetPlayerStateRes _data = Network.PackCodec.Deserialize<pvp.GetPlayerStateRes>(content);
		if (_data != null)
		{
			if (_data.status == 0)
			{
				CurrencyManager.Instance.SetHonor(_data.player.honor, (int)DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP);
				CanGotoHonorShop();
			}
		}
		else
		{
			PopUiManager.GetInstance().ShowNetError((ObscuredInt)(_data == null ? -2 : _data.status));
		}
	}

	/// <summary>
	/// Any locally saved, not yet uploaded purchase order is synced before the shop is queried;
	/// with none, the query starts at once.
	/// </summary>
	private void CanGotoHonorShop()
	{
		uint sessionId = (uint)SessionIdDefine.RMBSynPackge;
        pvp.RMBSynPackgeReq req = SaveManager.Instance.GetUnUploadOrder();
		if (req != null)
		{
            HttpUtility.Instance.HttpRequest(HttpRequestTime.NORMAL, false, true, sessionId, req, OnCanGotoHonorShop);
		}
		else
		{
			GotoHonorShop();
		}
	}

    /// <summary>
    /// Both server outcomes delete the local order and continue to the shop, but only status 0
    /// grants the package's items; a failed deserialize keeps the order and shows an error.
    /// </summary>
    private void OnCanGotoHonorShop(uint cmd, byte[] content)
	{
        pvp.RMBSynPackgeRes _data = Network.PackCodec.Deserialize<pvp.RMBSynPackgeRes>(content);
		if (_data != null)
		{
			if (_data.status == 0)
			{
				BuyManager.KindsInfo temp = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)(int)_data.packge_info.packge_ID);
				BuyManager.GetInstance().AddItem(temp, DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP);
				SaveManager.Instance.DeleteLocalOrder();
				GotoHonorShop();
			}
			else
			{
				SaveManager.Instance.DeleteLocalOrder();
				GotoHonorShop();
			}
		}
		else
		{
			PopUiManager.GetInstance().ShowNetError((ObscuredInt)(_data == null ? -2 : _data.status));
		}
	}

	/// <summary>
	/// Queries purchase counts with package id 0 so the shop can show how many of each item has
	/// been bought.
	/// </summary>
	private void GotoHonorShop()
	{
		uint sessionId = (uint)SessionIdDefine.QueryPackgeBuyNum;
        pvp.QueryPackgeBuyNumReq req = new pvp.QueryPackgeBuyNumReq();
		req.packge_id = 0;
        HttpUtility.Instance.HttpRequest(HttpRequestTime.NORMAL, false, true, sessionId, req, OnGotoHonorShop);
	}

    /// <summary>
    /// On success the shop UI is loaded from Resources only the first time, cached in
    /// MainFunc.HonorShop and reused; this screen's root is hidden, which OnBackMain reverses.
    /// </summary>
    private void OnGotoHonorShop(uint cmd, byte[] content)
	{
        pvp.QueryPackgeBuyNumRes _data = Network.PackCodec.Deserialize<pvp.QueryPackgeBuyNumRes>(content);
		if (_data != null)
		{
			if (_data.status == 0)
			{
				DataReportManager.instance.ReportEnter(DataReportManager.EN_ITEMSOURCE.ITEM_BASEINTERFACE);
				HonorShopManager.Instance.SetGoodsBuyNum(_data);
				if (MainFunc.HonorShop == null)
				{
					MainFunc.HonorShop = Instantiate(Resources.Load("PreLoadUI/UIHonorShop")) as GameObject;
					Canvas _canvas = MainFunc.HonorShop .GetComponent<Canvas>();
					if (_canvas != null)
						_canvas.worldCamera = MainSceneControl.Instance.MainCamera;
					MainFunc.HonorShop.transform.localScale = Vector3.one;
				}

				m_root.SetActive(false);
				MainFunc.HonorShop.SetActive(true);
			}
		}
		else
		{
			PopUiManager.GetInstance().ShowNetError((ObscuredInt)(_data == null ? -2 : _data.status));
		}
	}

	/// <summary>
	/// Records 2 in GlobalData.m_ExitToFrom before requesting the player's gun debris by UID.
	/// </summary>
	private void WeaponComposition()
	{
		GlobalData.m_ExitToFrom = 2;
		AudioMusicManager.PlayEffectByID("UI_button");
		uint sessionId = (uint)SessionIdDefine.GetGunDebris;
        pvp.GetGunDebrisReq req = new pvp.GetGunDebrisReq();
        req.uid = SaveManager.Instance.GetUID();
        HttpUtility.Instance.HttpRequest(HttpRequestTime.NORMAL, false, true, sessionId, req, OnWeaponComposition);
	}

    /// <summary>
    /// On status 0 the composition data is loaded and its popup shown, and the new-fragment flag is
    /// cleared in memory, on the red dot and in ObscuredPrefs, so later enables show no dot.
    /// </summary>
    private void OnWeaponComposition(uint cmd, byte[] content)
	{
        pvp.GetGunDebrisRes _data = Network.PackCodec.Deserialize<pvp.GetGunDebrisRes>(content);
		if (_data != null)
		{
			if (_data.status == 0)
			{
				WeaponCompositionManager.Instance.InitData(_data);
				PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_WeaponComposition,true);
				GlobalData.m_haveNewFrag = false;
				m_weaponCompositionRedGo.SetActive(GlobalData.m_haveNewFrag);
				ObscuredPrefs.SetBool("have_new_frag", false);
			}
		}
		else
		{
			PopUiManager.GetInstance().ShowNetError((ObscuredInt)(_data == null ? -2 : _data.status));
		}
	}

	/// <summary>
	/// A true call moves both buttons 67 units left only while m_canShift is set and clears it, so
	/// repeated opens do not stack; a false call always moves them 67 right, so callers either set
	/// m_canShift first or check it.
	/// </summary>
	private void ShiftPosition(bool _shift)
	{
		if (_shift && m_canShift)
		{
			m_attackEnergyButton.transform.GetComponent<RectTransform>().anchoredPosition3D += new Vector3(-67, 0, 0);
			m_defenseEnergyButton.transform.GetComponent<RectTransform>().anchoredPosition3D += new Vector3(-67, 0, 0);
			m_canShift = false;
		}
		else if (!_shift)
		{
			m_attackEnergyButton.transform.GetComponent<RectTransform>().anchoredPosition3D += new Vector3(67, 0, 0);
			m_defenseEnergyButton.transform.GetComponent<RectTransform>().anchoredPosition3D += new Vector3(67, 0, 0);
		}
	}

	/// <summary>
	/// Mirrors OpenUpgradePanel: closes the other panel, which resets the shift, then opens this
	/// one, hides the finance notice and shifts the buttons left.
	/// </summary>
	private void OpenFinancePanel()
	{
		if (m_upgradePanel.activeInHierarchy)
		{
			CloseUpgradePanel();
		}

		m_financePanel.SetActive(true);
		RefreshFinanceNotice(false);
		ShiftPosition(true);
	}

	public void CloseFinancePanel()
	{
		m_financePanel.SetActive(false);
		m_baseRobPanel.SwitchLogoState(true);
		m_canShift = true;
		ShiftPosition(false);
	}

	private void RefreshFinanceNotice(bool _show)
	{
		m_financeNotice.SetActive(_show);
	}

	/// <summary>
	/// Handler for the REFRESH_FINANCE_LEVEL target event; updates only the level label, not the
	/// finance panel's data.
	/// </summary>
	private void RefreshFinanceLevel(int _level)
	{
		m_financeLvText.text = "LV." + _level.ToString();
	}

	/// <summary>
	/// The data methods fill the fields and energy data that RefreshInterface reads, so they must
	/// run first; GlobalShowUpgradeNotice comes last so its saved state replaces any set during
	/// RefreshInterface.
	/// </summary>
	private void RefreshBaseData()
	{
		RefreshPlayerInfo(BaseManager.Instance.PlayerInfo);
		RefreshBaseInfo(BaseManager.Instance.BaseInfo);
		RefreshRobbedNotice(BaseManager.Instance.RobberData);
		RefreshFinanceInfo(BaseManager.Instance.BaseFinanceInfo);
		RefreshInterface();
		GlobalShowUpgradeNotice();
	}

    private void RefreshPlayerInfo(pvp.UserInfo _info)
	{
		m_name = _info.name;
		m_score = _info.score;
		// Stored and shown as the server rank plus one, so a server value of 0 displays as 1.
		m_rank = _info.rank + 1;
		PVPData.Instance.PlayerRank = (ObscuredInt)m_rank;
		m_attackWin = _info.win;
		m_attackFail = _info.failed;
		m_defenseWin = _info.defend_win;
		m_defenseFail = _info.defend_failed;
		m_attackBonus = _info.atk_extra;
		m_defenseBonus = _info.defense_extra;
		BaseManager.Instance.PlunderNumber = (ObscuredInt)_info.rob_max;
		// BaseRobNumber is 5 minus rob_base_max, for example 2 gives 3.
		BaseManager.Instance.BaseRobNumber = (ObscuredInt)(5 - _info.rob_base_max);
	}

    private void RefreshBaseInfo(pvp.BaseInfo _info)
	{
		// The first visit reports the base level and first stone level and saves the level; on
		// later visits the saved level only ever rises. stone_list must hold at least two entries,
		// attack at 0 and defense at 1.
		m_baseExp = (int)_info.exp;
		if (SaveManager.Instance.IsFirstEnterBase())
		{
			DataReportManager.instance.BaseDevelopment(PVP_PublicMethod.GetBaseLevel((int)_info.exp), _info.stone_list[0].level);
			SaveManager.Instance.SaveFirstEnterBase();
			SaveManager.Instance.SetBaseLevel(PVP_PublicMethod.GetBaseLevel((int)_info.exp));
		}

		if (PVP_PublicMethod.GetBaseLevel((int)_info.exp) > SaveManager.Instance.GetBaseLevel())
		{
			SaveManager.Instance.SetBaseLevel(PVP_PublicMethod.GetBaseLevel((int)_info.exp));
		}
		BaseManager.Instance.AttackEnergy.SetData(_info.stone_list[0], _info.stone_cost_list);
		BaseManager.Instance.DefenseEnergy.SetData(_info.stone_list[1], _info.stone_cost_list);
	}

    /// <summary>
    /// Only the first entry with robstate 0 is acted on: it pops the robbed-notice board,
    /// broadcasts the whole list and hides the log logo; with no such entry, or an empty list, the
    /// logo is shown.
    /// </summary>
    private void RefreshRobbedNotice(List<pvp.RobBaseInfo> _robber)
	{
		bool _show = true;
		for (int i = 0; i < _robber.Count; i++)
		{
			if (_robber[i].robstate == 0)
			{
				PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_RobbedNoticeBoard, true);
				vp_GlobalEvent<List<pvp.RobBaseInfo>>.Send(EventName.BASE_ROBBED_NOTICE,_robber);
				_show = false;
				break;
			}
		}
		m_baseRobPanel.SwitchLogoState(_show);

	}

	/// <summary>
	/// The finance notice is shown as soon as any entry has a non-zero cur_value and the loop stops
	/// there; an empty list leaves the notice in its previous state.
	/// </summary>
	private void RefreshFinanceInfo(BaseManager.BaseFinance _financeInfo)
	{
		m_financePanel.GetComponent<BaseFinance>().GetData(_financeInfo.Level, _financeInfo.LevelUpCost, _financeInfo.FinancialInfo);
		m_financeLvText.text = "LV." + _financeInfo.Level.ToString();
		for (int i = 0; i < _financeInfo.FinancialInfo.Count; i++)
		{
            if (_financeInfo.FinancialInfo[i].cur_value != 0)
			{
				RefreshFinanceNotice(true);
				break;
			}else
				RefreshFinanceNotice(false);
		}
	}
}
