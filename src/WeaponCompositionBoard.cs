/*
 * Drives the fragment board. On enable it creates one item per entry in
 * WeaponCompositionManager.debrisList, selects the first, and shows the remaining attacks as 5
 * minus PlunderNumber. It also wires the sell, plunder and close buttons plus a PLAYERDATACHANGE
 * listener, and OnDisable removes all of them. A data change refetches the fragment list and
 * refreshes the items and any open sell dialog in place. Sell opens the UISell child, and Plunder
 * sends an enter-level request for a rob battle against the selected fragment.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using pvp;

public class WeapoCompositionData
{
	public int quality;
	public string Name = string.Empty;
	public int Num;
	public int Cost;
}

public class WeaponCompositionBoard : MonoBehaviour {

	GridLayoutGroup m_grid;
	Button m_sellButton;
	Button m_plunderButton;
	Button m_closeButton;
	Text m_plunderNumText;
	public GameObject Item;

	private List<WeaponCompositionItem> itemList;
	WeaponCompositionItem selectItem;
	UISell sellItem;
	void Awake()
	{
		m_grid = transform.Find ("ContentBG/ScrollRect/Grid").GetComponent<GridLayoutGroup> ();
		m_sellButton = transform.Find ("SellButton").GetComponent<Button> ();
		m_closeButton = transform.Find ("CloseButton").GetComponent<Button> ();
		sellItem = transform.Find ("UISell").GetComponent<UISell> ();
		m_plunderButton = transform.Find ("PlunderButton").GetComponent<Button> ();
		m_plunderNumText = transform.Find ("PlunderNumText").GetComponent<Text> ();
	}

	void AddData()
	{
		List<Debris> debrisList = WeaponCompositionManager.Instance.debrisList;
		itemList = new List<WeaponCompositionItem>();
		for (int i = 0; i < debrisList.Count; i++) 
		{
			GameObject gameObject = GameObject.Instantiate (Item) as GameObject; 
			gameObject.transform.SetParent(m_grid.transform); 
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;

			WeaponCompositionItem wcItem = gameObject.GetComponent<WeaponCompositionItem>();
			// Clicking an item deselects the previous one and re-evaluates the plunder button for
			// the new selection.
			wcItem.GetComponent<Button>().onClick.AddListener(()=>{
				if(selectItem != null)
				{
					selectItem.CacelSelect();
				}
				selectItem = wcItem;
				selectItem.SelectItem();
				// Plunder needs attacks left and at least one of the fragment. PlunderNumber 3
				// leaves 2, so the button is enabled when num is 1 or more; PlunderNumber 5
				// disables it.
				m_plunderButton.interactable = 5 - (int)BaseManager.Instance.PlunderNumber > 0 && selectItem.curData.num >= 1;
			});

			wcItem.RefreshData(debrisList[i]);
			itemList.Add(wcItem);
		}
	}

	void OnEnable()
	{
		AddData ();
		if (itemList.Count > 0) 
		{
			selectItem = itemList [0];
			selectItem.SelectItem();
			m_plunderButton.interactable = 5 - (int)BaseManager.Instance.PlunderNumber > 0 && selectItem.curData.num >= 1;
		} 
		else 
		{
			selectItem = null;
			// With no items selectItem is null, and keeping the plunder button disabled keeps
			// Plunder from reading it.
			m_plunderButton.interactable = false;
		}
		m_plunderNumText.text = "剩余进攻次数: " + (5 - (int)BaseManager.Instance.PlunderNumber).ToString ();
		// Button listeners are added on every enable and cleared in OnDisable, so each enable ends
		// with one listener per button.
		m_sellButton.onClick.AddListener (Sell);
		m_plunderButton.onClick.AddListener (Plunder);
		m_closeButton.onClick.AddListener (Close);
		vp_GlobalEvent.Register (EventName.PLAYERDATACHANGE, new vp_GlobalCallback (OnDataChange));
	}

	void OnDisable()
	{
		if (selectItem != null) 
		{
			selectItem.CacelSelect();
		}
		m_sellButton.onClick.RemoveAllListeners();
		m_closeButton.onClick.RemoveAllListeners();
		m_plunderButton.onClick.RemoveAllListeners ();
		vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE,new vp_GlobalCallback (OnDataChange));
	}

	void OnDataChange()
	{
		WeaponComposition ();
	}

	void WeaponComposition()
	{
		uint cmd = 100034u; 
		GetGunDebrisReq request = new GetGunDebrisReq(); 
		request.uid = SaveManager.Instance.GetUID (); 
		HttpUtility.Instance.HttpRequest (HttpID.SYNC_VERIFY, false, false, cmd, request, OnWeaponComposition); 
	}

	void OnWeaponComposition(uint cmd,byte[] content)
	{
		GetGunDebrisRes res = Network.PackCodec.Deserialize<GetGunDebrisRes>(content);
		if (res != null) 
		{
			if(res.status == 0)
			{
				WeaponCompositionManager.Instance.InitData(res);
				List<Debris> debrisList = WeaponCompositionManager.Instance.debrisList;
				// Items are refreshed by index, so debrisList must still hold at least as many
				// entries as AddData created.
				for (int i = 0; i < itemList.Count; i++) 
				{
					itemList[i].RefreshData(debrisList[i]);
				}
				if(sellItem.gameObject.activeSelf)
				{
					sellItem.UpdateUI ("出售碎片",selectItem.curData.id,selectItem.curData.num);
				}
			}
		}
		else
		{
			Close();
		}
	}

	void Close()
	{
		// Removes the whole parent object, which includes the board.
		GameObject.Destroy (transform.parent.gameObject);
	}

	void Sell()
	{
		if (selectItem == null)
		{
			return;
		}
		sellItem.gameObject.SetActive (true);
		sellItem.UpdateUI ("出售碎片",selectItem.curData.id,selectItem.curData.num);
	}

	void Plunder()
	{
		uint cmd = 100018u;
		EnterLevelReq request = new EnterLevelReq ();
		request.player = new UserInfo ();
		request.player.uid = SaveManager.Instance.GetUID ();
		request.clientinfo = PVP_PublicMethod.GetClientInfo ();
		// The level number is the stored play count under maxPvp1 plus one, and BattleType is
		// stored on PVPData before the request goes out.
		request.fort_level_num = SaveManager.Instance.GetPlayCounts ("maxPvp1") + 1;
		request.battle_type = (int)PVP_BATTLETYPE.BATTLETYPE_ROB;
		PVPData.Instance.BattleType = request.battle_type;
		request.robinfo = new RobInfo ();
		request.robinfo.id = selectItem.curData.id;
		request.robinfo.num = 1;
		HttpUtility.Instance.HttpRequest (HttpID.MULTI_PVP, false, true, cmd, request, OnEnterLevel);
	}

	private void OnEnterLevel(uint _cmd, byte[] _content)
	{
		PVP_PublicMethod.EnterLevel (_cmd, _content);
	}
}
