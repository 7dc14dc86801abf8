using UnityEngine;
using UnityEngine.EventSystems;

public class EnterGame : MonoBehaviour,IPointerClickHandler {
	public string haha;
	// Use this for initialization
	void Start () {
	
	}
	
    /// <summary>
    /// Any click on this object starts the game from the title screen.
    /// </summary>
    public void OnPointerClick (PointerEventData eventData)
    {
		TitleMain.Instance.StartGame ();
    }
	// Update is called once per frame
	void Update () {
	}
}
