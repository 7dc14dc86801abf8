/*
 * Runs the whole entrance sequence on every update and always succeeds, so the tree should reach
 * it once per boss. The warning panel is looked up by the name BossWarn under the battle UI's
 * parent and is created from battleui/BossWarn only when absent. Destroy below only deactivates
 * the panel, so later bosses reuse it. Two timers of m_delay seconds follow: in PVE one makes the
 * robots stand up, and another hides the panel. SpecialCtl then applies per-type model tweaks.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Stages a boss entrance: it sets up the boss health bar, plays the warning sound, shows a
    /// banner, and in PVE pauses the player and the robots (the robots until the banner goes, m_delay later).
    /// </summary>
    [TaskCategory("Enemy")]
    class SetBossInit : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private float m_delay = 1.5f;
        private Transform m_warn;
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            // The health bar is set up with the model's HP and name.
            BattleUIManager.Instance.BossUIMgr.KingBlood.Init(m_enemyModel.enemy_HP, m_enemyModel.enemy_name);
            AudioMusicManager.Play3DEffectByID("BOSS_warning",m_enemyModel.Audio,false);
            m_enemyModel.Animator.enabled = true;
            // Crouch is sent in every mode; PVE sends it again below together with the other
            // commands.
            vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
            m_warn = BattleUIManager.Instance.transform.parent.Find("BossWarn");
            if (m_warn == null)
            {
                var newgo = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("battleui/BossWarn")) as GameObject;
                m_warn = newgo.transform;
                // Naming the new panel lets the Find above locate it on the next boss.
                m_warn.name = "BossWarn";
                m_warn.SetParent(BattleUIManager.Instance.transform.parent);
                // SetParent keeps the world transform, so scale and anchored position are reset to
                // place the panel centred at normal size.
                RectTransform rt = (RectTransform)m_warn;
                rt.localScale = Vector3.one;
                rt.anchoredPosition3D = Vector3.zero;
            }
            else
            {
                m_warn.gameObject.SetActive(true);
            }

            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
            {
                vp_GlobalEvent.Send(EventName.PVE_SCENE_RUN_REBORN);
                // Each boss entrance advances the PVE wave index by one.
                PveManager.Instance.PveWaveIndex++;
                // 停止开火
                vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
                vp_GlobalEvent.Send(EventName.RPG_GIVEUP);
                vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);

                vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
                vp_GlobalEvent<int>.Send(EventName.ROTATETOCENTER, 2);

                // The closure below captures this list, so robots spawned after this point are not
                // told to stand up.
                var tmp_list = EnemyBornManager.Instance.GetPveRobots();
                for (int i = 0; i < tmp_list.Count; i++)
                {
                    vp_TargetEvent.Send(tmp_list[i].transform, EventName.PVE_SCENE_RUN_REBORN, vp_TargetEventOptions.DontRequireReceiver);
                    vp_TargetEvent<bool>.Send(tmp_list[i].transform, EventName.PVE_BOSS_CROUCH, true, vp_TargetEventOptions.DontRequireReceiver);
                }
                // 登场结束(警告收起)时伙伴起身再战
                TimerUtil.In(m_delay, () =>
                {
                    for (int i = 0; i < tmp_list.Count; i++)
                    {
                        vp_TargetEvent<bool>.Send(tmp_list[i].transform, EventName.PVE_BOSS_CROUCH, false, vp_TargetEventOptions.DontRequireReceiver);
                    }
                });
            }

            // The panel is hidden after the same delay as the robots' stand-up.
            TimerUtil.In(m_delay, new TimerUtil.ArgCallback(Destroy), m_warn.gameObject);
            SpecialCtl();
            return TaskStatus.SUCCESS;

        }

        private void SpecialCtl()
        {
            int enemyType = m_enemyModel.enemy_type;
            switch (enemyType)
            {
                // Only this enemy type hides the first child of its RPG gun; other types are left
                // unchanged.
                case (int)EnemyModel.ENEMYTYPE.WMGINLS_RO:
                    var tmp_rpg = m_enemyModel.RpgGun.transform;
                    var tmp_child = tmp_rpg.GetChild(0);
                    tmp_child.gameObject.SetActive(false);
                    break;


            }
        }

        /// <summary>
        /// Deactivates instead of destroying, so the Find in OnUpdate can reactivate the same
        /// panel.
        /// </summary>
        private void Destroy(object obj)
        {
            var go = (GameObject)obj;
            go.SetActive(false);
        }
    }
}
