/*
 * Collects its children, in hierarchy order, as the player points. While alive, it answers
 * GET_GAME_CONTROLLER with itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景里的玩家站位表: 它的子物体按顺序就是各个玩家点(关卡表 player_pt 的下标).
/// 通过 GET_GAME_CONTROLLER 取到.
/// </summary>
public class GameController : MonoBehaviour
{
    public List<Transform> m_playerinfoDIC = new List<Transform>();

    void Awake()
    {
        // Clearing drops anything set in the Inspector, so only the children define the list and
        // their order decides each index.
        m_playerinfoDIC.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            m_playerinfoDIC.Add(transform.GetChild(i));
        }
        vp_GlobalEventReturn<GameController>.Register(EventName.GET_GAME_CONTROLLER, GetSelf);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<GameController>.Unregister(EventName.GET_GAME_CONTROLLER, GetSelf);
    }

    GameController GetSelf()
    {
        return this;
    }
}
