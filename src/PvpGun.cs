/*
 * Empty component that AcPvpChangeRPG uses to find the PVP gun object.
 */
using UnityEngine;

public class PvpGun : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update () {
	
	}
}
