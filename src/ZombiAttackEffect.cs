/*
 * Shows a screen hand-print effect whenever the SHOW_ZOMBIE_ATTACK global event fires, and keeps
 * it visible for one second after the latest hit. The listener is registered in Awake and removed
 * in OnDestroy, so it lives exactly as long as this component.
 */
using UnityEngine;

/// <summary>
/// 僵尸拍击时屏幕上的手印: SHOW_ZOMBIE_ATTACK 按手(1 右, 2 左)显示对应子物体一秒.
/// </summary>
public class ZombiAttackEffect : MonoBehaviour
{
    private const float SHOW_TIME = 1f;

    void Awake()
    {
        vp_GlobalEvent<EnemyModel, int>.Register(EventName.SHOW_ZOMBIE_ATTACK, Show);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int>.Unregister(EventName.SHOW_ZOMBIE_ATTACK, Show);
    }

    void Show(EnemyModel _enemy, int _hand)
    {
        gameObject.SetActive(true);
        // Any value other than 2 selects RightHand, not only 1. If the named child is missing,
        // nothing is shown, but the hide timer still restarts.
        Transform hand = transform.Find(_hand == 2 ? "LeftHand" : "RightHand");
        if (hand != null)
        {
            hand.gameObject.SetActive(true);
        }
        // Cancelling first restarts the timer, so a hit at 0 s followed by another at 0.6 s hides
        // at 1.6 s.
        CancelInvoke("Hide");
        Invoke("Hide", SHOW_TIME);
    }

    void Hide()
    {
        // Turns off every child, so both hands disappear together, while this object itself stays
        // active.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
