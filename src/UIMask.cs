/*
 * Listens for NEWLEVEL and runs a two-step fade on its Image. Alpha goes to 1 over FADE_TIME,
 * MSG_MASKSHOWDONE is sent while the screen is fully covered, and then alpha returns to 0, about
 * one second in all.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 换关遮罩（battleui/UIMask，BattleUIManager 在对战、合作与赏金1 模式放到战斗界面上）：每一关开始（NEWLEVEL）时
/// 遮住屏幕，遮好后发 MSG_MASKSHOWDONE（遮罩下换成新的一关：对战换基地并出第二波，合作换场景道具并出下一波），再揭开。
/// </summary>
public class UIMask : MonoBehaviour
{
    private const float FADE_TIME = 0.5f;

    private Image m_mask;

    void Awake()
    {
        m_mask = GetComponent<Image>();
        vp_GlobalEvent.Register(EventName.NEWLEVEL, ShowMask);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, ShowMask);
    }

    void ShowMask()
    {
        m_mask.DOFade(1, FADE_TIME).OnComplete(() =>
        {
            vp_GlobalEvent<GameDefine.MessageType, object>.Send(GameDefine.MESSAGE_GLOBAL, GameDefine.MessageType.MSG_MASKSHOWDONE, null);
            // The fade-out starts in the same completion callback, right after the message has
            // been sent.
            m_mask.DOFade(0, FADE_TIME);
        });
    }
}
