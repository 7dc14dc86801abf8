/*
 * Runs the sell dialog for weapon fragments. UpdateUI loads the fragment's name, price and icon
 * from GunDebris and resets the chosen count. The add, decrease and max buttons move that count
 * and refresh the total price, and the sell button posts a request. A successful sale broadcasts
 * PLAYERDATACHANGE, records a data report, then fetches the player state and hides the dialog once
 * that state is applied. Awake caches every widget, so it must have run before UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;
using pvp;
public class UISell : MonoBehaviour {

	Text titleText;
	Text nameText;
	Text haveNumText;
	Text sellNumText;
	Text priceText;
	Image iconImage;
	Image iconBgImage;
	Image unitImage;
	Button addButton;
	Button mulButton;
	Button maxButton;
	Button sellButton;
	Button closeButton;

	/// <summary>
	/// mIntervalNumber is the count to sell, and mHaveNumber is the owned count that bounds it.
	/// </summary>
	int mIntervalNumber = 1;
	int mHaveNumber;
	int mID;
	float price;
	
	void Awake()
	{
		titleText = transform.Find ("Panel/TitleBg/Title").GetComponent<Text> ();
		nameText = transform.Find ("Panel/Panel/TextSellName").GetComponent<Text> ();
		haveNumText = transform.Find ("Panel/Panel/TextItemNum").GetComponent<Text> ();
		sellNumText = transform.Find ("Panel/Panel/Panel/Image/TextSellNum").GetComponent<Text> ();
		priceText = transform.Find ("Panel/Panel/Panel/Price/TextItemPrice").GetComponent<Text> ();
		iconImage = transform.Find ("Panel/Panel/ImageSellQuality/ImageSellItem").GetComponent<Image> ();
		iconBgImage = transform.Find ("Panel/Panel/ImageSellQuality").GetComponent<Image> ();
		unitImage = transform.Find ("Panel/Panel/Panel/Price/Image").GetComponent<Image> ();
		addButton = transform.Find ("Panel/Panel/Panel/Image/ButtonSellAdd").GetComponent<Button> ();
		mulButton = transform.Find ("Panel/Panel/Panel/Image/ButtonSellDec").GetComponent<Button> ();
		maxButton = transform.Find ("Panel/Panel/Panel/ButtonSellMax").GetComponent<Button> ();
		sellButton = transform.Find ("Panel/Panel/ButtonSell").GetComponent<Button> ();
		closeButton = transform.Find ("Panel/TitleBg/Close").GetComponent<Button> ();

		addButton.onClick.AddListener (()=>{
			ChangeSellNum(1);
		});

		mulButton.onClick.AddListener (()=>{
			ChangeSellNum(-1);
		});
		maxButton.onClick.AddListener (()=>{
			// Max sets the count straight to the owned count and bypasses ChangeSellNum's lower
			// bound, so with zero owned the count stays 0.
			mIntervalNumber = mHaveNumber;
			SetSellNum(mHaveNumber);
		});
		sellButton.onClick.AddListener (Sell);
		closeButton.onClick.AddListener (()=>{
			gameObject.SetActive(false);
		});
	}

	public void UpdateUI(string title,int id,int haveNum)
	{
		titleText.text = title;
		mHaveNumber = haveNum;
		mID = id;
		mIntervalNumber = 1;
		nameText.text = GunDebris.Instance ().getById (mID.ToString (), "name");
		haveNumText.text =  mHaveNumber.ToString();
		
		price = GunDebris.Instance ().getFloatById (mID.ToString (), "price");
		iconImage.sprite =  IconManager.Instance.GetSpriteByImgName(GunDebris.Instance ().getById (mID.ToString (), "pic"));
		iconImage.SetNativeSize ();
		// With nothing owned the count is 0 and the sell button is disabled.
		if (mHaveNumber <= 0) 
		{
			mIntervalNumber = 0;
			sellButton.interactable = false;
		}
		else
		{
			sellButton.interactable = true;
		}
		SetSellNum (mIntervalNumber);
	}

	void ChangeSellNum(int addNum)
	{
		// Keeps the count between 1 and mHaveNumber. Owning 3 with a count of 3, adding 1 gives 4
		// and is ignored; with 0 owned, both directions are rejected.
		if ((mIntervalNumber + addNum) > mHaveNumber || (mIntervalNumber + addNum) <= 0) 
		{
			return;
		}
		mIntervalNumber += addNum;
		SetSellNum (mIntervalNumber);
	}

	void SetSellNum(int num)
	{
		sellNumText.text = num.ToString ();
		// The total shown is the float unit price times the count, for example 1.5 × 4 gives 6.
		priceText.text = (price * num).ToString ();
	}

	void Sell()
	{
		uint cmd = 100036u;
		UseDebrisReq request = new UseDebrisReq ();
		request.uid = SaveManager.Instance.GetUID();
		request.debris_id = mID;
		request.use_type = 2;
		request.num = mIntervalNumber;
		HttpUtility.Instance.HttpRequest (HttpID.SYNC_VERIFY, false, true, cmd, request, OnSell);
	}

	void OnSell(uint cmd,byte[] content)
	{
		UseDebrisRes res = Network.PackCodec.Deserialize<UseDebrisRes> (content);
		if (res != null && res.status == 0) 
		{
			vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
			// The cast applies to price before the multiplication, so a price of 2.5 with a count
			// of 3 reports 6.
			DataReportManager.instance.FragCostSell (DataReportManager.EN_ITEMSOURCE.ITEM_FRAGSELL, nameText.text, mIntervalNumber, (int)price * mIntervalNumber);
			GetPlayerInfo ();
		} 
		else 
		{
			PopUiManager.GetInstance ().ShowNetError (res == null? -2 : res.status);
		}
	}

	void GetPlayerInfo()
	{
		NetUtil.Instance.GetPlayerState (OnGetPlayerInfo);
	}
	
	void OnGetPlayerInfo(uint cmd,byte[] content)
	{
		GetPlayerStateRes res = Network.PackCodec.Deserialize< GetPlayerStateRes>(content);
		if (res != null) 
		{
			if(res.status == 0)
			{
				CurrencyManager.Instance.SetHonor(res.player.honor,(int)HonorSource.HonorSourceNum.HONORSITE_FRAGSELL);
				BaseManager.Instance.PlunderNumber = res.player.rob_max;
				this.gameObject.SetActive(false);
			}
		}
		else
		{
			// This branch runs only when res is null, so -2 is passed; a non-zero status leaves
			// the dialog open with no message.
			PopUiManager.GetInstance ().ShowNetError (res == null? -2 : res.status);
		}
	}
}
