/*
 * Puts the upper body into the E_UpIdle state. OnStart marks the action active and sets the
 * animator's "UpState" with no recovery timer. From then on, upper-body events are stored only
 * when they name this role and the action is active.
 */
using UnityEngine;
using Behave.Runtime;
using static GameDefine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActionUpIdle : BaseAction
{
    public ActionUpIdle(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_UpIdle;
    }
    public override void OnStart()
    {
        m_Act = true;
        ChangeStateRecover("UpState", m_ActionType, false);
        ActionHandle();
    }
    //上半身动作播放
    public override void EventUpReceve(ActionEvent _eventID, int _roleID)
    {
        if (_roleID == (int)m_RoleID && m_Act == true)
        {
            m_EventID = _eventID;
        }
    }
    public override void EventReceve(ActionEvent _eventID, int _roleID)
    {
    }

    public override void Update()
    {
    }
}
