/*
 * Puts the upper body into the E_UpEnable state. OnStart marks the action active and sets the
 * animator's "UpState" without scheduling any recovery. While active, it records only the
 * upper-body events that name its own role.
 */
using UnityEngine;
using Behave.Runtime;
using static GameDefine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActionUpEmpty : BaseAction
{
    public ActionUpEmpty(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_UpEnable;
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
        
        // Events for other roles, or events that arrive while inactive, leave m_EventID unchanged.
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
