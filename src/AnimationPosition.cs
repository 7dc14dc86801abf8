/*
 * Times the transitions of one menu. Play only waits m_animTime before calling back, while
 * PlayButtomAnim uses DOTween to slide the child "PanelBtm" down by m_bottomOffset. The bar's
 * resting local position is captured once in Awake, and RestButtomAnim snaps the bar back to it
 * without animating.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 主界面的切换动画：Play 播放界面切换后回调；PlayButtomAnim 把底部按钮条收下去后回调；
/// RestButtomAnim 把底部按钮条放回原位。
/// </summary>
public class AnimationPosition : MonoBehaviour
{
    public float m_animTime = 0.2f;   //动画时长
    public float m_bottomOffset = 200f; //底部按钮条收起的距离

    private Transform m_bottom;
    private Vector3 m_bottomPos;

    void Awake()
    {
        m_bottom = transform.Find("PanelBtm");
        if (m_bottom != null)
        {
            // Recorded before any tween runs, so it stays the rest position even after the bar has
            // moved.
            m_bottomPos = m_bottom.localPosition;
        }
    }

    public void Play(Action onFinish)
    {
        TimerUtil.In(m_animTime, () =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
        });
    }

    public void PlayButtomAnim(Action onFinish)
    {
        // Without a "PanelBtm" child the callback still runs, but immediately.
        if (m_bottom == null)
        {
            if (onFinish != null)
            {
                onFinish();
            }
            return;
        }
        // The target is measured from the saved rest position, so a second call does not push the
        // bar further down.
        m_bottom.DOLocalMoveY(m_bottomPos.y - m_bottomOffset, m_animTime).OnComplete(() =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
        });
    }

    public void RestButtomAnim()
    {
        if (m_bottom != null)
        {
            m_bottom.localPosition = m_bottomPos;
        }
    }
}
