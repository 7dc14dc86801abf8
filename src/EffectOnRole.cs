/*
 * Plays one effect prefab on this object when ROLEEFFECT names its configured type, and hides it
 * on ROLEEFFECTCLOSE. Start creates the single hidden instance parented here. The bullet-line type
 * sits one unit forward and blinks through a TimerUtil schedule that calls AlphUpdate; OnDestroy
 * and the close handler cancel that schedule by name.
 */
using UnityEngine;

public class EffectOnRole : MonoBehaviour {
	public GameObject m_EffectPrefeb;
	public GameDefine.E_EffectType m_curEffctType;
	private GameObject m_effect;
	
	void Awake(){
		
		vp_GlobalEvent<GameDefine.E_EffectType>.Register (EventName.ROLEEFFECT, EventResurgence);
		vp_GlobalEvent<GameDefine.E_EffectType>.Register (EventName.ROLEEFFECTCLOSE, EventEffectClose);
	}
	
	void Start () {
		PlayerData temPlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        if (temPlayerData == null)
        {
            Debug.Log("EffectOnRole Start failed !");
        }
		m_effect = GameObject.Instantiate(m_EffectPrefeb, temPlayerData.transform.position,transform.rotation) as GameObject;
		m_effect.SetActive (false);
		m_effect.transform.parent = transform;
		
		switch (m_curEffctType) {
		case GameDefine.E_EffectType.E_BulletLine:			
			// m_orgPosition is set only here, so other types keep a zero origin.
			m_orgPosition = new Vector3(0, 0, 1f);
			m_effect.transform.localPosition = m_orgPosition;
			break;
		}
	}

	private Vector3 m_orgPosition;
	
	void OnDestroy(){
		TimerUtil.CancelAll ("AlphUpdate");
		vp_GlobalEvent<GameDefine.E_EffectType>.Unregister (EventName.ROLEEFFECT, EventResurgence);
		vp_GlobalEvent<GameDefine.E_EffectType>.Unregister (EventName.ROLEEFFECTCLOSE, EventEffectClose);
	}
	
	/// <summary>
	/// 特效打开
	/// </summary>
	/// <param name="_value">E_EffectType</param>
	void EventResurgence(GameDefine.E_EffectType _value){
		if (m_curEffctType == _value) {
			// Turning the effect off and then on restarts it even when it is already showing.
			m_effect.SetActive(false);
			m_effect.SetActive(true);
		}
		
		// This switch runs only for the type that matches m_curEffctType.
		if (m_curEffctType != _value) return;
		switch (_value) {
		case GameDefine.E_EffectType.E_BulletLine:
			m_effect.transform.localPosition = m_orgPosition;
			TimerUtil.InSchedule (0, AlphUpdate,0.0001f);
			break;
		case GameDefine.E_EffectType.E_ChangeWeapon:
			m_effect.transform.rotation = Quaternion.Euler (-90,0,0);
			break;
		}
	}
	
	/// <summary>
	/// 特效关闭
	/// </summary>
	/// <param name="_value">E_EffectType</param>
	void EventEffectClose(GameDefine.E_EffectType _value){
		if (m_curEffctType == _value) {
			m_effect.SetActive(false);
		}
		
		// This switch does not compare with m_curEffctType, so a bullet-line close hides this
		// effect and cancels AlphUpdate whatever type this component plays.
		switch (_value) {
		case GameDefine.E_EffectType.E_BulletLine:
			m_effect.SetActive (false);
			TimerUtil.CancelAll ("AlphUpdate");
			break;
		}
	}
	
	/// <summary>
	/// Each tick flips the effect's visibility, which gives the blink.
	/// </summary>
	void AlphUpdate(){
		if (m_effect) {
			m_effect.SetActive (!m_effect.activeSelf);
		}
	}
}
