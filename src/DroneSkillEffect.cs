/*
 * Spawns the current drone's skill effect at the player's position and keeps it hidden as a child
 * of this object. The SHOW_DRONE_SKILL_EFFECT global event then shows or hides it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DroneSkillEffect : MonoBehaviour
{
	public GameObject m_drone1Prefeb;
	public GameObject m_drone2Prefab;
	public GameObject m_drone3Prefab;
	public GameObject m_drone4Prefab;
	private GameObject m_effectObj;

	void Start ()
	{
		PlayerData _playerData = vp_GlobalEventReturn<PlayerData>.Send (EventName.GETPLAYERDATA);
		vp_GlobalEvent<ObscuredBool>.Register (EventName.SHOW_DRONE_SKILL_EFFECT, ShowEffect);
		GameObject effectPrefab = null;
		// Drone ID 0 creates no effect object; IDs 101, 201, 202 and 203 map to the four prefabs
		// in that order.
		if (SaveManager.Instance.CurDrone() != 0) {
			int _curDroneID = SaveManager.Instance.CurDrone ();
			switch (_curDroneID) {
			case 101:
				effectPrefab = m_drone1Prefeb;
				break;
			case 201:
				effectPrefab = m_drone2Prefab;
				break;
			case 202:
				effectPrefab = m_drone3Prefab;
				break;
			case 203:
				effectPrefab = m_drone4Prefab;
				break;
			}
			m_effectObj = Instantiate (effectPrefab, _playerData.transform.position, transform.rotation) as GameObject;
			m_effectObj.SetActive (false);
			m_effectObj.transform.parent = transform;
		}
	}
	void ShowEffect(ObscuredBool _show)
	{
		m_effectObj.SetActive (_show);
	}

	void OnDestroy ()
	{
		// Removes the handler registered in Start so the global event stops calling into this
		// destroyed object.
		vp_GlobalEvent<ObscuredBool>.Unregister (EventName.SHOW_DRONE_SKILL_EFFECT, ShowEffect);
	}
}
