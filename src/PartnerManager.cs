/*
 * Runs a PVE partner's death, revival, scene transitions and boss crouch through the shared
 * EnemyModel, its behaviour tree and its animator. PartnerDamage calls PveDead, which makes the
 * model Invincible, marks it dead and sets a 10-second timer. Update counts that timer down, or
 * revives at once after SceneRunReborn, and Reborn restores HP, position and AI. Scene and boss
 * events arrive through target events that Awake registers on this transform and OnDestroy
 * removes. A crouch requested while the AI state is 0 is held in m_isRunning until Update sees the
 * state change.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using CodeStage.AntiCheat.ObscuredTypes;
public class PartnerManager : MonoBehaviour
{
    private EnemyModel data;
    public EnemyModel PartnerData
    {
        get { return data; }
        set { data = value; }
    }
    //复活时间
    private ObscuredFloat m_time = 0;
    //是否重生
    private ObscuredBool m_isReborn = false;
    //蹲下前切换ai状态
    private ObscuredBool m_isRunning = false;

    void Awake()
    {
        PartnerData = GetComponent<EnemyModel>();
        vp_TargetEvent.Register(transform, EventName.PVE_START_SCENE_RUN, StartSceneRun);
        vp_TargetEvent<Vector3, Quaternion>.Register(transform, EventName.PVE_SCENE_RUN, SceneRun);
        vp_TargetEvent.Register(transform, EventName.PVE_SCENE_RUN_REBORN, SceneRunReborn);
        vp_TargetEvent.Register(transform, EventName.PVE_SUCCESS, PveVictory);
        vp_TargetEvent<bool>.Register(transform, EventName.PVE_BOSS_CROUCH, BossCrouch);
    }

    void OnDestroy()
    {
        vp_TargetEvent.Unregister(transform, EventName.PVE_START_SCENE_RUN, StartSceneRun);
        vp_TargetEvent<Vector3, Quaternion>.Unregister(transform, EventName.PVE_SCENE_RUN, SceneRun);
        vp_TargetEvent.Unregister(transform, EventName.PVE_SCENE_RUN_REBORN, SceneRunReborn);
        vp_TargetEvent.Unregister(transform, EventName.PVE_SUCCESS, PveVictory);
        vp_TargetEvent<bool>.Unregister(transform, EventName.PVE_BOSS_CROUCH, BossCrouch);
    }

    void Update()
    {
        #region 倒计时
        // Runs every frame while dead: the timer ticks down from 10, so at 60 fps it reaches 0
        // after about 600 frames; a pending scene-run revive skips the wait.
        if (PartnerData.EnemyDead)
        {
            if (!m_isReborn)
            {
                m_time -= Time.deltaTime;
                if (m_time <= 0)
                {
                    Reborn();
                }
            }
            else
            {
                Reborn();
            }
        }
        #endregion

        if (m_isRunning)
        {
            // Assumes the tree defines m_aiState as a SharedInt; the cast yields null otherwise.
            SharedInt AI_State = PartnerData.BehaviorTree.GetVariable("m_aiState") as SharedInt;
            if (AI_State.Value != 0)
            {
                m_isRunning = false;
                CrouchDown();
            }
        }
    }

    /// <summary>
    /// 伙伴死亡
    /// </summary>
    public void PveDead()
    {
        // Set first, so PartnerDamage.Damage ignores hits from here until two seconds after
        // Reborn.
        PartnerData.State = EnemyModel.E_ENEMY_STATE.Invincible;
        PartnerData.EnemyDead = true;
        m_time = 10;
        if (PartnerData.PveRoleData.m_isFirst)
        {
            PartnerData.PveRoleData.m_isFirst = false;
        }
        // Adds one to the total death count; Reborn subtracts it again.
        PveManager.Instance.CountTotalDieNum(1);
        PartnerData.PveRoleData.m_dead += 1;
        if (FunctionSwitch.m_isDebug)
        {
            vp_GlobalEvent<PveRoleData>.Send(EventName.REFRESH_PVE_DEBUG, PartnerData.PveRoleData);
        }
        PartnerData.StopNavAgent();
        PartnerData.BehaviorTree.DisableBehavior();
        PartnerData.Animator.CrossFade("BaseLayer.Dead", .1f);
    }

    /// <summary>
    /// 伙伴复活
    /// </summary>
    void Reborn()
    {
        PveManager.Instance.CountTotalDieNum(-1);
        PartnerData.Enemy_CurrentHp = PartnerData.enemy_HP;
        // Respawns at the position last stored in PveRoleData.m_nextPos, not where the partner
        // fell.
        transform.position = PartnerData.PveRoleData.m_nextPos;
        vp_TargetEvent.Send(gameObject, EventName.FULL_PVE_HP, vp_TargetEventOptions.DontRequireReceiver);
        PartnerData.BehaviorTree.EnableBehavior();
        PartnerData.EnemyDead = false;
        m_isReborn = false;
        // The partner stays Invincible for two more seconds after coming back.
        TimerUtil.In(2f, () =>
        {
            PartnerData.State = EnemyModel.E_ENEMY_STATE.Normal;
        });
    }

    /// <summary>
    /// 伙伴胜利
    /// </summary>
    void PveVictory()
    {
        PartnerData.StopNavAgent();
        PartnerData.BehaviorTree.DisableBehavior();
        PartnerData.Animator.CrossFade("BaseLayer.Victory", .1f);
    }

    /// <summary>
    /// 蹲起
    /// </summary>
    void BossCrouch(bool _active)
    {
        // True crouches, false resumes AI (and drops a crouch still waiting); a state-0 AI is left
        // running and crouches only when Update sees it change state.
        if (_active)
        {
            SharedInt AI_State = PartnerData.BehaviorTree.GetVariable("m_aiState") as SharedInt;
            if (AI_State.Value == 0)
            {
                m_isRunning = true;
            }
            else
            {
                CrouchDown();
            }
        }
        else
        {
            m_isRunning = false;
            PartnerData.BehaviorTree.EnableBehavior();
        }
    }

    /// <summary>
    /// 蹲下
    /// </summary>
    void CrouchDown()
    {
        if (PartnerData.PveRoleData.m_isFirst)
        {
            PartnerData.PveRoleData.m_isFirst = false;
        }
        PartnerData.StopNavAgent();
        PartnerData.BehaviorTree.DisableBehavior();
        PartnerData.Animator.CrossFade("BaseLayer.crouchrightforword", .3f);
    }

    void StartSceneRun()
    {
        // Sets the AI state to 9 and makes the partner immune to damage until SceneRun puts it
        // back to Normal.
        PartnerData.BehaviorTree.SetVariableValue("m_aiState", 9);
        PartnerData.State = EnemyModel.E_ENEMY_STATE.Invincible;
    }

    void SceneRun(Vector3 _newPos, Quaternion _rota)
    {
        if (!PartnerData.PveRoleData.m_isFirst)
        {
            PartnerData.PveRoleData.m_isFirst = true;
        }
        // The nav agent and behaviour tree are stopped while the transform is moved, and the tree
        // is re-enabled only afterwards.
        PartnerData.StopNavAgent();
        PartnerData.BehaviorTree.DisableBehavior();
        transform.position = _newPos;
        transform.rotation = _rota;
        PartnerData.BehaviorTree.EnableBehavior();
        PartnerData.State = EnemyModel.E_ENEMY_STATE.Normal;
    }

    void SceneRunReborn()
    {
        // Only flags a partner that is dead and not already flagged; Update then calls Reborn on
        // its next frame.
        if (PartnerData.EnemyDead && !m_isReborn)
        {
            m_isReborn = true;
        }
    }
}
