/*
 * Swaps the role's weapon as an upper-body action. OnStart marks the action active, sets the
 * animator's "UpState" to the swap type with recovery requested, then runs the swap and sends the
 * UI and effect events. After the recovery delay, StateRecover sends an up-idle event for this
 * role. ActionEndHandle completes the swap on the controller.
 */
using UnityEngine;
using Behave.Runtime;
using static GameDefine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActionSwap : BaseAction
{
    public ActionSwap(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_SwapWeapon;
    }
    public override void OnStart()
    {
        m_Act = true;
        // Passing true schedules StateRecover after the default 0.2 s delay, which sends the upper
        // body back to idle.
        ChangeStateRecover("UpState", m_ActionType, true);
        ActionHandle();
    }
    public override void ActionHandle()
    {
        m_RoleController.SwapWeapon();
        vp_GlobalEvent.Send(EventName.UICHANGEWEAPON);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_ChangeWeapon);
    }

    public override void StateRecover(object _value)
    {
        // The role ID travels as a plain int, so only actions whose own role ID matches this value
        // react to the idle event.
        vp_GlobalEvent<ActionEvent, int>.Send(EventName.UPACTIONEVENT, ActionEvent.Event_UpIdle, (int)m_RoleID);
    }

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

    public override void ActionEndHandle()
    { 
        
        m_RoleController.SwapWeaponEnd();
    }

    public override void ActionBreakHandle()
    {
    }
}
