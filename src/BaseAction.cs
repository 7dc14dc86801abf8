/*
 * Base class for role actions that are driven by global events and filtered by role ID. Each
 * instance registers four handlers when it is constructed, and OnDestory must be called to remove
 * them. An ACTIONBYID event that names this role and this action type starts the action. OnEnd
 * clears the active flag and the stored event, then runs the end handling or the break handling.
 * ChangeStateRecover sets an animator integer, cross-fades to the mapped state and can schedule
 * StateRecover.
 */
using UnityEngine;
using static GameDefine;
using CodeStage.AntiCheat.ObscuredTypes;

//动作管理器(玩家总动作控制)
public class BaseAction
{
	public Animator m_animator;
	public RoleActionType m_ActionType;
	public ActionEvent m_EventID;
	public ObscuredInt m_RoleID;
    public bool m_Act;
    public RoleController m_RoleController;
    public bool m_IsCanChange = true;
    //构造函数
	public BaseAction()
    {
        // Until a caller sets m_RoleID, the action answers events addressed to role 0.
        m_RoleID = 0;
        m_Act = false;
        m_EventID = ActionEvent.Event_Empty;
        // Every instance registers in its constructor, so each action receives every broadcast and
        // filters by role itself. Without OnDestory these handlers stay registered.
        vp_GlobalEvent<RoleActionType, int>.Register(EventName.ACTIONBYID, EventActionReceve);
        vp_GlobalEvent<RoleActionType, int>.Register(EventName.UPACTIONBYID, EventUpActionReceve);
        vp_GlobalEvent<ActionEvent, int>.Register(EventName.ACTIONEVENT, EventReceve);
        vp_GlobalEvent<ActionEvent, int>.Register(EventName.UPACTIONEVENT, EventUpReceve);
    }


    //动作开始
    public virtual void OnStart()
    {
        // Subclasses that override OnStart set m_Act themselves before running ActionHandle.
        m_Act = true;
        ActionHandle();
    }

    //动作处理
	public virtual void ActionHandle()
    {
    }
    //动作结束处理
    public virtual void ActionEndHandle()
    {
    }
    //被中断处理
    public virtual void ActionBreakHandle()
    {
    }

    //每帧处理
    public virtual void Update()
    {
    }

	/// <summary>
	/// m_Act and m_EventID are reset before any handler runs. Any end type other than T_End or
	/// T_Break only resets them.
	/// </summary>
	public virtual void OnEnd(ActionEndType _type = ActionEndType.T_End)
    {
		m_Act = false;
        m_EventID = ActionEvent.Event_Empty;
        if (_type == ActionEndType.T_End)
        {
            ActionEndHandle();
        }
        else if (_type == ActionEndType.T_Break)
        {
            ActionBreakHandle();
        }
	}

    //上半身动作控制
    public virtual void EventUpActionReceve(RoleActionType _actionID, int _roleID)
    {
    }

    //接受控制
	public virtual void EventActionReceve(RoleActionType _actionID, int _roleID)
    {
        // Both the role and the action type must match, so one broadcast starts just the action of
        // that type for that role.
        if (_roleID == (int)m_RoleID && m_ActionType == _actionID)
        {
            OnStart();
        }
	}

    //上半身状态动作切换
    public virtual void EventUpReceve(ActionEvent _eventID, int _roleID)
    {
    }

    //接受状态动作切换
    public virtual void EventReceve(ActionEvent _eventID, int _roleID)
    {
        // Events are stored only while the action is active, so events for a finished action are
        // ignored.
        if (_roleID == (int)m_RoleID && m_Act == true)
        {
            m_EventID = _eventID;
        }
    }

    //状态销毁
    public void OnDestory()
    {
        vp_GlobalEvent<RoleActionType, int>.Unregister(EventName.ACTIONBYID, EventActionReceve);
        vp_GlobalEvent<RoleActionType, int>.Unregister(EventName.UPACTIONBYID, EventUpActionReceve);
        vp_GlobalEvent<ActionEvent, int>.Unregister(EventName.ACTIONEVENT, EventReceve);
        vp_GlobalEvent<ActionEvent, int>.Unregister(EventName.UPACTIONEVENT, EventUpReceve);
    }

    //切换action状态
    public void ChangeStateRecover(string _name, RoleActionType _state, bool _isRecover = false, float _delay = 0.2f)
    {
        // The integer parameter is set first. Then the animator cross-fades over 0.1 s to the
        // state name that GameDefine.m_ActionDir maps to this action type.
        m_animator.SetInteger(_name, (int)_state);
        ChangeState(_state, 0.1f);
        if (_isRecover)
        {
            // The parameter name is passed as the timer argument, so StateRecover receives, for
            // example, "UpState".
            TimerUtil.In(_delay, StateRecover, _name);
        }
    }
    //每个恢复动作
    public virtual void StateRecover(object _value)
    {
    }
    //切换状态
    public void ChangeState(RoleActionType _state, float _time)
    {
        m_animator.CrossFade(GameDefine.m_ActionDir[_state], _time);
    }
    //得到人物朝向
    public float GetDir()
    {
        // Returns -1 for a negative "Dir" value and 1 otherwise, including when the value is
        // exactly zero.
        if (m_animator.GetFloat("Dir") < 0)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}
