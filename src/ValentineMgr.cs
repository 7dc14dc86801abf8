/*
 * Loads the Valentine board prefab once and reuses it. If the board has been destroyed, Unity's
 * null check makes ShowUI load a new one.
 */
using UnityEngine;

/// <summary>
/// 情人节签到活动（GameDefine.SIGN_ACT 的窗口内主界面显示入口）：打开活动界面，已打开时只显示。
/// </summary>
public class ValentineMgr : SingletonCS<ValentineMgr>
{
    private GameObject m_board;

    public void ShowUI()
    {
        if (m_board == null)
        {
            m_board = Object.Instantiate(Resources.Load("Valentine/ValentineBoard")) as GameObject;
            m_board.name = "ValentineBoard";
        }
        m_board.SetActive(true);
    }
}
