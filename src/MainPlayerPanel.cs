/*
 * Shows the selected hero model in a UI panel. Start loads the saved role, and the CHANG_CHARACTER
 * event swaps it later. ChangeRole requests the hero's low UI prefab through ResourcesMgr, and the
 * callback leads to ShowPlayer. ShowPlayer destroys the previous model, instantiates the new one
 * under this object, and places it either at the hero's own position at scale 700 or at a fixed
 * preview spot at scale 360.
 */
using UnityEngine;
using TUTU;

public class MainPlayerPanel : MonoBehaviour {

	private GameObject m_MainPlayer;
	private ResourceRequest m_request;

	private bool m_Load;
	private int _role_id;
	private Vector3 m_showPos;
	private Vector3 m_showScale;
	private Vector3 m_originScale;
	private bool m_origin = true;
	void Awake()
    {
		m_showPos = new Vector3(-230f, -380f, 691f);
		m_showScale = new Vector3(360f, 360f, 360f);
		m_originScale = new Vector3(700f, 700f, 700f);
		// Matched by the Unregister call in OnDestroy.
		vp_GlobalEvent<int,bool>.Register(EventName.CHANG_CHARACTER,ChangeRole);
    }
	
	void OnDestroy()
	{
		vp_GlobalEvent<int,bool>.Unregister(EventName.CHANG_CHARACTER,ChangeRole);
	}
	
	void Start()
	{
		ChangeDefault ();
	}
	
	private void ChangeDefault()
	{
		int id = SaveManager.Instance.LoadRole ();
		ChangeRole (id);
	}
	
	
	/// <summary>
	/// origin defaults to true, so the saved-role path at startup uses the hero-specific position.
	/// </summary>
	private void ChangeRole(int c, bool origin = true)
	{
		m_origin = origin;
		_role_id = c;
		string prefabName = HeroData.GetHeroResourceId (_role_id);
		ResourcesMgr re =  gameObject.GetComponent<ResourcesMgr>();
		if (re == null)
		{
			re = gameObject.AddComponent<ResourcesMgr>();
		}
		re.LoadSyn("actor/player/Player@UIPlayer_" + prefabName+"_low", new ResourcesMgr.ArgCallback(Loadsuccess));
		
	}
	
	
	private void Loadsuccess(object _target)
	{
		ShowPlayer((GameObject)_target);
	}
	
	private void ShowPlayer(GameObject _target)
	{
		if (m_MainPlayer != null)
		{
			// The old copy is destroyed before the new one is created, so only one model stays
			// under the panel.
			Destroy(m_MainPlayer);
			m_MainPlayer = null;
		}
		
		m_MainPlayer = _target;
		if (m_MainPlayer != null)
		{
			m_MainPlayer = Instantiate(m_MainPlayer) as GameObject;
			m_MainPlayer.transform.SetParent(gameObject.transform);
			m_MainPlayer.transform.localPosition = m_origin ? HeroData.GetHeroLocalPos(_role_id) : m_showPos;
			// Turns the model 180 degrees about Y.
			m_MainPlayer.transform.localEulerAngles = new Vector3(0, 180f, 0);
			m_MainPlayer.transform.localScale = m_origin ? m_originScale : m_showScale;
		}
	}
}
