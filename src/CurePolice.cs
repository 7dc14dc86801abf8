/*
 * Shows a cure effect when SKILLADDHPEFFECT fires, using one hidden instance created at the
 * player's hit point and parented to this object.
 */
using UnityEngine;

public class CurePolice : MonoBehaviour {
	public GameObject m_curePrefeb;
	private GameObject m_cureObj;
	
	void Start () {
		PlayerData temPlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
		
		vp_GlobalEvent.Register(EventName.SKILLADDHPEFFECT, AddHp);
		
		m_cureObj = GameObject.Instantiate(m_curePrefeb, temPlayerData.HitPoint.transform.position,transform.rotation) as GameObject;
		m_cureObj.SetActive (false);
		m_cureObj.transform.parent = transform;
	}
	
	/// <summary>
	/// This only shows the effect; nothing here hides it again.
	/// </summary>
	void AddHp(){
		m_cureObj.SetActive (true);
	}
	
	void OnDestroy(){
		vp_GlobalEvent.Unregister(EventName.SKILLADDHPEFFECT, AddHp);
	}
}
