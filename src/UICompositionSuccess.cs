/*
 * Shows the result window after a weapon composition. UpdateUI looks up the weapon's picture and
 * highest star in wpnConfig, hides the surplus star objects, shows the icon at native size and
 * plays a sound. The close button destroys the whole window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICompositionSuccess : MonoBehaviour {
	Image weaponImage;
	Transform[] starArray;
	Button closeButton;
	void Awake()
	{
		weaponImage = transform.Find ("CompositionSuccess/weaponImage").GetComponent<Image> ();
		starArray = transform.Find ("CompositionSuccess/start").GetComponentsInChildren<Transform> ();
		closeButton = transform.Find ("CompositionSuccess/closeButton").GetComponent<Button> ();
		closeButton.onClick.AddListener (CloseWindow);
	}

	public void UpdateUI(int weaponID)
	{
		string pic = wpnConfig.Instance ().getById (weaponID.ToString (), "wpn_config"); 
  		int star = wpnConfig.Instance ().getIntById (weaponID.ToString (), "highest_star") ; 

		for (int i = 0; i < starArray.Length; i++) 
		{
			// GetComponentsInChildren includes the start object itself at index 0, so with a star
			// value of 3, indices 0 to 3 stay active and the rest are hidden.
			if(i > star)
			{
				starArray[i].gameObject.SetActive(false);
			}
		}
		weaponImage.sprite = IconManager.Instance.GetSpriteByImgName(pic);
		weaponImage.SetNativeSize ();
		AudioMusicManager.PlayEffectByID("UI_levelup_wpn");
	}

	void CloseWindow()
	{
		DestroyImmediate(gameObject);
	}
}
