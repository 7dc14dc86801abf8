/*
 * Attaches a behaviour whose Start and Update hooks run no code.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArrendancePopUI : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

    }
}
