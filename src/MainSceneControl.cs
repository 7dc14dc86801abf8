/*
 * Controls the main menu scene. It sets a static Instance, preloads the equipment canvas, closes
 * the SDK loading screen, requests the server time and fetches the player's PVP honor. Each
 * InstantiateX method creates its menu canvas from PreLoadUI/<name> on first call, caches it in a
 * field and returns the same object on later calls, with any Canvas bound to MainCamera.
 * InstantiateEquip checks the same field that the preload callback fills, so it returns the
 * preloaded canvas once that callback has run.
 */
using UnityEngine;
using TUTU;
using pvp;

public class MainSceneControl : MonoBehaviour
{
	/// <summary>
	/// Set as the world camera of every created canvas that has a Canvas component.
	/// </summary>
	public Camera MainCamera;
	/// <summary>
	/// Prefab names are loaded from Resources under PreLoadUI by InstantiatePrefab.
	/// </summary>
	public string ShopPrefab;
	public string MissionPrefab;
	public string RankPrefab;
	public string ItemPrefab;
	public string EquipPrefab;
	public string WeaponPrefab;
	public string RolePrefab;
	public string LevelPrefab;
	public string ActivityPrefab;
	public string TurnPrefab;
	public string GoldenPrefab;
	public string HonorShopPrefab;
	public string PVP_Prefab;
	public string PVE_Prefab;
	public string BasePrefab;
	public string DronePrefab;
	public string TurnActPrefab;
	
	private GameObject shopUI;
	private GameObject missionUI;
	private GameObject rankUI;
	private GameObject itemUI;
	private GameObject equipUI;
	private GameObject weaponUI;
	private GameObject roleUI;
	private GameObject levelUI;
	private GameObject ActivityCanvasUI;
	private GameObject TurnCanvasUI;
	private GameObject GoldenCanvasUI;
	private GameObject honorShopUI;
	private GameObject PVP_CanvasUI;
	private GameObject PVECanvasUI;
	private GameObject baseUI;
	private GameObject DroneCanvasUI;
	private GameObject TurnActCanvasUI;
	public string AdventurePrefab;
	
	private ResourcesMgr m_load;
	
	/// <summary>
	/// Static handle, set in Awake and nulled in OnDestroy.
	/// </summary>
	public static MainSceneControl Instance;
	void OnDestroy()
	{
		// Clears the inspector references and the static handle; the fields are cleared on
		// Instance, the object most recently assigned in Awake.
		Instance.MainCamera = null;
		Instance.ShopPrefab = null;
		Instance.MissionPrefab = null;
		Instance.RankPrefab = null;
		Instance.ItemPrefab = null;
		Instance.EquipPrefab = null;
		Instance.WeaponPrefab = null;
		Instance.RolePrefab = null;
		Instance.LevelPrefab = null;
		Instance.ActivityCanvasUI = null;
		Instance.PVP_Prefab = null;
		Instance.BasePrefab = null;
		Instance = null;
	}
	void Awake()
	{
		Instance = this;
		// Added here so LoadEquipCanvasUI in Start finds it; both Load methods also add one if it
		// is missing.
		m_load = gameObject.AddComponent<ResourcesMgr>();
	}
	void Start()
	{
		LoadEquipCanvasUI();

        SdkManager.GetInstance().closeGameLoading();
		GetHonor ();
        HttpUtility.Instance.HttpRequestTime(2, false, false, OnRquestTime);
        

	}

    private void OnRquestTime(object obj)
    {

        // A null time response clears the stored server address list.
        if (obj == null)
        {
            ServerAdress.AllAddress = string.Empty;
        }
    }

	void GetHonor()
	{
		int uid = SaveManager.Instance.GetUID();
		// With UID 0, no request is sent.
		if (uid == 0)
		{
			return;
		}

		// Command id sent with GetPlayerStateReq; the request carries the current weapon and
		// defense power.
		uint cmd = 100016u;
		pvp.GetPlayerStateReq req = new pvp.GetPlayerStateReq();
		req.uid = uid;
		req.attack = PVP_PublicMethod.GetWeaponPower();
		req.defend = PVP_PublicMethod.GetDefensePower(); 
		HttpUtility.Instance.HttpRequest(3, false, false, cmd, req, OnGetHonor);

	}

	void OnGetHonor(uint cmd, byte[] content)
	{
		GetPlayerStateRes res = Network.PackCodec.Deserialize<GetPlayerStateRes>(content);
		// A failed deserialize leaves honor unchanged; otherwise the server's honor value is
		// stored with the PVP_WIN change reason.
		if (res != null)
		{
			CurrencyManager.Instance.SetHonor(res.player.honor, ItemChange.PVP_WIN);
		}
	}
	

	
	void LoadEquipCanvasUI()
	{
		if (m_load == null)
		{
			m_load = gameObject.AddComponent<ResourcesMgr>();
		}
		
		// Skips the load when the equipment canvas already exists, e.g. when InstantiateEquip ran
		// first.
		if (equipUI == null)
		{
			m_load.LoadSyn("PreLoadUI/NewEquipCanvas", new ResourcesMgr.ArgCallback(LoadEquipCanvassuccess));
		}
	}
	
	
	void LoadEquipCanvassuccess(object _target)
	{
		equipUI = Instantiate((GameObject)_target) as GameObject;
		// Published through MainFunc.m_equipMenu and kept hidden; PLAYERDATACHANGE is broadcast
		// only after the canvas exists.
		MainFunc.m_equipMenu = equipUI;

		Canvas gc = equipUI.GetComponent<Canvas>();
		gc.worldCamera = MainCamera;
		
		equipUI.SetActive(false);
		vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
	}
	
	void LoadActivityCanvasUI()
	{
		if (m_load == null)
		{
			m_load = gameObject.AddComponent<ResourcesMgr>();
		}
		
		if (ActivityCanvasUI == null)
		{
			m_load.LoadSyn("mainUI/ActivityCanvas", new ResourcesMgr.ArgCallback(LoadActivityCanvasUIsuccess));
		}
	}
	
	
	void LoadActivityCanvasUIsuccess(object _target)
	{
		ActivityCanvasUI = Instantiate((GameObject)_target) as GameObject;
		// Kept hidden; once it exists, InstantiateActivity returns this object instead of creating
		// another.
		ActivityCanvasUI.SetActive(false);
	}
	
	
	public GameObject InstantiateActivity()
	{
		ShowShieldPanel(1f);
		if (ActivityCanvasUI == null)
		{
			ActivityCanvasUI = InstantiatePrefab(ActivityPrefab);
		}
		
		return ActivityCanvasUI;
	}
	
	public GameObject InstantiateShop()
	{
		ShowShieldPanel(1f);
		if (shopUI == null)
		{
			shopUI = InstantiatePrefab(ShopPrefab);
		}
		return shopUI;
	}
	
	public GameObject InstantiateHonorShop()
	{
		ShowShieldPanel(1f);
		if (honorShopUI == null)
		{
			honorShopUI = InstantiatePrefab(HonorShopPrefab);
		}
		return honorShopUI;
	}
	
	
	public GameObject InstantiateMission()
	{
		ShowShieldPanel(1f);
		if (missionUI == null)
		{
			missionUI = InstantiatePrefab(MissionPrefab);
		}
		return missionUI;
	}
	
	public GameObject InstantiateRank()
	{
		ShowShieldPanel(1f);
		if (rankUI == null)
		{
			rankUI = InstantiatePrefab(RankPrefab);
		}
		return rankUI;
	}

	
	public GameObject InstantiateItem()
	{
		ShowShieldPanel(1f);
		if (itemUI == null)
		{
			itemUI = InstantiatePrefab(ItemPrefab);
		}
		return itemUI;
	}
	
	public GameObject InstantiateEquip()
	{
		ShowShieldPanel(1f);
		if (equipUI == null)
		{
			equipUI = InstantiatePrefab(EquipPrefab);
		}
		return equipUI;
	}
	
	public GameObject InstantiateWeapon()
	{
		ShowShieldPanel(1f);
		if (weaponUI == null)
		{
			weaponUI = InstantiatePrefab(WeaponPrefab);
		}
		return weaponUI;
	}
	
	public GameObject InstantiateRole()
	{
		ShowShieldPanel(1f);
		if (roleUI == null)
		{
			roleUI = InstantiatePrefab(RolePrefab);
		}
		return roleUI;
	}
	
	public GameObject InstantiateLevel()
	{
		ShowShieldPanel(1f);
		if (levelUI == null)
		{
			levelUI = InstantiatePrefab(LevelPrefab);
			// Level and adventure canvases are activated on creation, turn, turn-activity and
			// drone canvases are deactivated, and the rest keep the prefab's own active state.
			levelUI.SetActive(true);
		}
		return levelUI;
	}
	
	private GameObject adventureUI;
	public GameObject InstantiateAdventure()
	{
		ShowShieldPanel(1f);
		if (adventureUI == null)
		{
			adventureUI = InstantiatePrefab(AdventurePrefab);
			adventureUI.SetActive(true);
		}
		return adventureUI;
	}
	
	public GameObject InstantiateTurn()
	{
		ShowShieldPanel(1f);
		if (TurnCanvasUI == null)
		{
			TurnCanvasUI = InstantiatePrefab(TurnPrefab);
			TurnCanvasUI.SetActive(false);
		}
		return TurnCanvasUI;
	}
	public GameObject InstantiateTurnAct()
	{
		ShowShieldPanel(1f);
		if (TurnActCanvasUI == null)
		{
			TurnActCanvasUI = InstantiatePrefab(TurnActPrefab);
			TurnActCanvasUI.SetActive(false);
		}
		return TurnActCanvasUI;
	}
	public GameObject InstantiateGolden()
	{
		ShowShieldPanel(1f);
		if (GoldenCanvasUI == null)
		{
			GoldenCanvasUI = InstantiatePrefab(GoldenPrefab);
			// Scale is reset to one only when the canvas is created.
			GoldenCanvasUI.transform.localScale = Vector3.one;
			GoldenCanvasUI.SetActive(true);
		}
		return GoldenCanvasUI;
	}
	
	public GameObject InstantiatePVP()
	{
		ShowShieldPanel(1f);
		if (PVP_CanvasUI == null)
		{
			PVP_CanvasUI = InstantiatePrefab(PVP_Prefab);
		}
		return PVP_CanvasUI;
	}
	
	public GameObject InstantiateBase()
	{
		ShowShieldPanel(1f);
		if (baseUI == null)
		{
			baseUI = InstantiatePrefab(BasePrefab);
		}
		return baseUI;
	}
	public GameObject InstantiateDrone()
	{
		ShowShieldPanel(1f);
		if (DroneCanvasUI == null)
		{
			DroneCanvasUI = InstantiatePrefab(DronePrefab);
			DroneCanvasUI.SetActive(false);
		}
		return DroneCanvasUI;
	}
	
	/// <summary>
	/// Returns null for a null name; a prefab without a Canvas is returned as it is, and otherwise
	/// its world camera is set first.
	/// </summary>
	GameObject InstantiatePrefab(string prefab)
	{
		if (prefab != null)
		{
			GameObject go1 = Instantiate(Resources.Load(string.Format("PreLoadUI/{0}", prefab))) as GameObject;
			Canvas canvas = go1.GetComponent<Canvas>();
			if(canvas == null)
			{
				return go1;
			}
			else
			{
				canvas.worldCamera = MainCamera;
				return go1;
			}
		}
		return null;
	}
	
	
	public void ShowShieldPanel(float time)
	{
	}

	public void DisableShieldPanel()
	{
	}
	
	
		
	
	public GameObject InstantiatePVE()
	{
		ShowShieldPanel(1f);
		if (PVECanvasUI == null)
		{
			PVECanvasUI = InstantiatePrefab(PVE_Prefab);
		}
		return PVECanvasUI;
	}
}
