/*
 * Behavior-tree action that, on each tick, either raises a warning or hides an earlier warning
 * effect, depending on the shared m_IsShow flag. The serialized WarnType picks which global event
 * is sent. In PvE mode the event goes out only for cover points within 2.5 units of the shared aim
 * position that list "Player" among their owners; in other modes it is sent unconditionally. Only
 * ZOMBIEBOME also spawns a ground effect at that position, and a timer removes it after m_HideTime
 * seconds. The task returns Success on every tick.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class ACWarnningUI : Action
    {
        /// <summary>
        /// NONE has no case in ShowWarnning, so choosing it makes the show path do nothing.
        /// </summary>
        enum WarnType
        {
            NONE = -1,
            GRENDALERT = 0,
            RPGALERT = 1,
            ZOMBIEBOME = 2,
            ZOMBIEHAND = 3,
        }

        /// <summary>
        /// Read on every update, so the show branch runs again on each tick while this stays true.
        /// </summary>
        [SerializeField]
        private SharedBool m_IsShow;
        [SerializeField]
        private WarnType m_WarnType;
        /// <summary>
        /// Delay in seconds before the timer started in CreateWarning calls HideWarnning.
        /// </summary>
        [SerializeField]
        private SharedFloat m_HideTime;

        /// <summary>
        /// Bound in OnAwake to the tree variable m_AimTargetV, which AcAimStandard.ScanForTarget
        /// fills with the target's position.
        /// </summary>
        private SharedVector3 m_target;
        /// <summary>
        /// Holds the effect most recently spawned by CreateWarning, which is the one HideWarnning
        /// removes.
        /// </summary>
        private GameObject m_effect = null;
        public override void OnAwake()
        {
            // Precondition: the tree must define m_AimTargetV as a SharedVector3, otherwise the
            // as-cast yields null and any later read of m_target.Value throws.
            m_target = Owner.GetVariable("m_AimTargetV") as SharedVector3;
        }
        public override TaskStatus OnUpdate()
        {
            if (m_IsShow.Value)
            {
                ShowWarnning();
            }
            else
            {
                HideWarnning();
            }

            return TaskStatus.Success;
        }

        //根据头顶信号类型显示警报
        private void ShowWarnning()
        {
            switch (m_WarnType)
            {        
                case WarnType.GRENDALERT:
                    //通知在警戒范围内的角色Ai
                    if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                    {
                        // The event is sent once per matching cover entry, so two player-owned
                        // covers within 2.5 units of the target send GRENDALERT twice on the same
                        // tick.
                        List<CoversManager.CoverPointEntry> posEntryList = CoversManager.Instance.GetNearbyCover(m_target.Value, 2.5f);
                        for (int i = 0; i < posEntryList.Count; i++)
                        {
                            CoversManager.CoverPointEntry entry = posEntryList[i];
                            List<string> owners = entry.GetOwners();
                            if (owners.Contains("Player"))
                            {
                                vp_GlobalEvent.Send(EventName.GRENDALERT);
                            }
                        }
                    }
                    else
                    {
                        // Outside PvE no cover lookup is done and the event is always sent.
                        vp_GlobalEvent.Send(EventName.GRENDALERT);
                    }
                   
                    break;
                case WarnType.RPGALERT:
                    if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                    {
                        List<CoversManager.CoverPointEntry> posEntryList = CoversManager.Instance.GetNearbyCover(m_target.Value, 2.5f);
                        for (int i = 0; i < posEntryList.Count; i++)
                        {
                            CoversManager.CoverPointEntry entry = posEntryList[i];
                            List<string> owners = entry.GetOwners();
                            if (owners.Contains("Player"))
                            {
                                vp_GlobalEvent.Send(EventName.RPGALERT);
                            }
                        }
                    }
                    else
                    {
                        vp_GlobalEvent.Send(EventName.RPGALERT);
                    }
                    break;
                case WarnType.ZOMBIEBOME:
                    if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                    {
                        List<CoversManager.CoverPointEntry> posEntryList = CoversManager.Instance.GetNearbyCover(m_target.Value, 2.5f);
                        for (int i = 0; i < posEntryList.Count; i++)
                        {
                            CoversManager.CoverPointEntry entry = posEntryList[i];
                            List<string> owners = entry.GetOwners();
                            if (owners.Contains("Player"))
                            {
                                vp_GlobalEvent.Send(EventName.ZOMBIEBOME);
                            }
                        }
                    }
                    else
                    {
                        vp_GlobalEvent.Send(EventName.ZOMBIEBOME);
                    }
                    // Spawned whether or not an event was sent above; since OnUpdate repeats the
                    // show path, every tick with m_IsShow true creates another effect.
                    CreateWarning(m_target.Value);
                    break;
                case WarnType.ZOMBIEHAND:
                    if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                    {
                        List<CoversManager.CoverPointEntry> posEntryList = CoversManager.Instance.GetNearbyCover(m_target.Value, 2.5f);
                        for (int i = 0; i < posEntryList.Count; i++)
                        {
                            CoversManager.CoverPointEntry entry = posEntryList[i];
                            List<string> owners = entry.GetOwners();
                            if (owners.Contains("Player"))
                            {
                                vp_GlobalEvent.Send(EventName.ZOMBIEHAND);
                            }
                        }
                    }
                    else
                    {
                        vp_GlobalEvent.Send(EventName.ZOMBIEHAND);
                    }
                    break;                            
            }
        }
        /// <summary>
        /// Called both from OnUpdate when m_IsShow is false and from the timer; it does nothing
        /// until CreateWarning has run at least once.
        /// </summary>
        private void HideWarnning()
        {
            if (m_effect != null)
                ResoucesLoading.Instance.Remove(m_effect.transform);

        }

        private void CreateWarning(Vector3 target)
        {
            m_effect = ResoucesLoading.Instance.Instantiate(ResoucesLoading.GRENADE_WARNING_GREEN);
            // Placed half a unit below the aim point, e.g. a target at (3, 1, 5) puts the effect
            // at (3, 0.5, 5).
            m_effect.transform.position = target + new Vector3(0f, -0.5f, 0f);
            m_effect.SetActive(true);
            // Schedules removal of this effect after m_HideTime seconds, independently of the
            // m_IsShow flag.
            TimerUtil.In(m_HideTime.Value, HideWarnning);
        }
    }
}
