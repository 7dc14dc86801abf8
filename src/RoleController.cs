/*
 * Drives the player character's actions. Awake builds a fixed set of action objects that share the
 * child Animator and links each back to this controller. Each frame, Update ticks every active
 * action and, when an action has raised an event, Translate uses the state table to end it and
 * start the target action. The actions call the public methods here to swap guns, move the camera
 * and report victory, and they share the weapon index and the swapping flag.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameDefine;

/// <summary>
/// 主角控制: 建主角的动作(BaseAction 系列, 由 ACTIONBYID 启动), 每帧更新在做的动作, 动作收到事件时按状态表
/// StateData(StateTranslate.csv: 动作 BehaveID 收到事件 EventID 时按 ConditionID 转到 EndBehaveID)切换;
/// 动作回调它来换枪, 切第三人称镜头, 处理胜利.
/// </summary>
public class RoleController : MonoBehaviour
{
    public int m_RoleID = 0;
    private List<BaseAction> m_actions = new List<BaseAction>();

    void Awake()
    {
        Animator animator = GetComponentInChildren<Animator>();
        m_actions.Add(new ActionSwap(animator));
        m_actions.Add(new ActionUpIdle(animator));
        m_actions.Add(new ActionUpEmpty(animator));
        m_actions.Add(new ActionVictory(animator));
        for (int i = 0; i < m_actions.Count; i++)
        {
            m_actions[i].m_RoleController = this;
            // m_RoleID is copied into each action here, so a value assigned after Awake is not
            // seen by the actions.
            m_actions[i].m_RoleID = m_RoleID;
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < m_actions.Count; i++)
        {
            m_actions[i].OnDestory();
        }
    }

    void Update()
    {
        for (int i = 0; i < m_actions.Count; i++)
        {
            BaseAction action = m_actions[i];
            if (!action.m_Act)
            {
                continue;
            }
            action.Update();
            // Translate clears the event only when no transition is taken; when a transition is
            // taken it returns before that step.
            if (action.m_EventID != ActionEvent.Event_Empty)
            {
                Translate(action);
            }
        }
    }

    /// <summary>
    /// 按状态表处理动作收到的事件: 拒绝(或表里没有)则丢掉事件, 允许/强制则结束当前动作, 打断则打断它, 再开始目标动作.
    /// </summary>
    void Translate(BaseAction action)
    {
        StateData table = StateData.GetInstance();
        for (int i = 0; i < table.m_ActionList.Count; i++)
        {
            // The table's lists are parallel and indexed together, and a row matches when both the
            // action type and the event match as ints; the first matching row decides.
            if (table.m_ActionList[i] != (int)action.m_ActionType || table.m_EventList[i] != (int)action.m_EventID)
            {
                continue;
            }
            ConditiopnID condition = table.m_ConditionIDList[i];
            if (condition == ConditiopnID.C_Allow || condition == ConditiopnID.C_Force || condition == ConditiopnID.C_Break)
            {
                // C_Break ends the current action with T_Break, while C_Allow and C_Force both end
                // it with T_End; the target is then found by type among this role's actions and
                // started only if it exists.
                action.OnEnd(condition == ConditiopnID.C_Break ? ActionEndType.T_Break : ActionEndType.T_End);
                BaseAction next = m_actions.Find(a => a.m_ActionType == table.m_EndActionList[i]);
                if (next != null)
                {
                    next.OnStart();
                }
                return;
            }
            // Any other condition stops the search, so a later row for the same action and event
            // is never looked at.
            break;
        }
        action.m_EventID = ActionEvent.Event_Empty;
    }

    /// <summary>当前用的是第几把枪(主枪 0, 副枪 1)</summary>
    public int m_curWeaponIndex = 0;
    public bool m_isSwapping = false;
    public Vector3 m_thirdCameraPos = new Vector3(0, 1.2f, -3f);

    public void SwapWeapon()
    {
        m_isSwapping = true;
        // Toggles between the two guns: 0 becomes 1 and 1 becomes 0.
        m_curWeaponIndex = 1 - m_curWeaponIndex;
        ChangeWeaponByCurID();
    }

    public void SwapWeaponEnd()
    {
        m_isSwapping = false;
    }

    /// <summary>
    /// 只显示当前那把枪的模型(weapons 下第 m_curWeaponIndex 个).
    /// </summary>
    public void ChangeWeaponByCurID()
    {
        Transform weapons = transform.Find("weapons");
        if (weapons == null)
        {
            return;
        }
        for (int i = 0; i < weapons.childCount; i++)
        {
            // Every child except the one at the current index is hidden, so with two children an
            // index of 1 shows only the second.
            weapons.GetChild(i).gameObject.SetActive(i == m_curWeaponIndex);
        }
    }

    /// <summary>
    /// 胜利时镜头拉到角色身后.
    /// </summary>
    public void CameraMoveThird()
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            // Sets localPosition, so the offset is relative to the camera's parent rather than to
            // world space.
            cam.transform.localPosition = m_thirdCameraPos;
        }
    }

    public void GameSucessHandle()
    {
        vp_GlobalEvent.Send(EventName.GAMESUCESS);
    }
}
