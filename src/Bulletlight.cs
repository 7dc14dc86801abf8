using UnityEngine;

/// <summary>
/// Holds no behaviour; the component only marks the object.
/// </summary>
public class Bulletlight : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
