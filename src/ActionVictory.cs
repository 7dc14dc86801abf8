/*
 * Plays the victory sequence in ActionHandle. It runs an SDK check, sets the animator's whole-body
 * "State" to the victory type, moves the camera to third person, restores the current weapon, runs
 * the success handling and broadcasts the victory effect.
 */
using UnityEngine;
using Behave.Runtime;
using static GameDefine;
using CodeStage.AntiCheat.ObscuredTypes;

//播放胜利动作
public class ActionVictory : BaseAction
{
    public ActionVictory(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Vectory;
    }
    public override void ActionHandle()
    {
        SdkManager.GetInstance().InterfaceChecking();//检测手机是否作弊
        // This uses "State" rather than "UpState", so the whole body changes and no recovery is
        // scheduled.
        ChangeStateRecover("State", m_ActionType, false);
        m_RoleController.CameraMoveThird();
        m_RoleController.ChangeWeaponByCurID();
        m_RoleController.GameSucessHandle();
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Vectory);
    }

    public override void Update()
    {
    }
}
