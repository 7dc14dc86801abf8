/*
 * Removes the parent popup through PopUiManager and plays the button sound.
 */
using UnityEngine;

public class NetErrorBoard : MonoBehaviour
{
	public void RemoveSelf()
	{
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
