/*
 * Adds no behaviour; Start and Update have empty bodies.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PveFemaleTag : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
