/*
 * Area attack that damages everything within a radius after a delay. For hand-sourced attacks,
 * OnStart picks a target through GetEnemyTarget(3, ...) and places a hidden impact effect and a
 * warning marker there; in PVE it also warns partners within 2.5. Each OnUpdate schedules DoDamage
 * after m_delay and succeeds at once, so every tick queues another hit. DoDamage centres the
 * damage on the effect or on this enemy. On a hit it signals the attack animation for the
 * configured hand and can shake the camera.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetRangeDamage : BehaviorDesigner.Runtime.Tasks.Action
    {
        /// <summary>
        /// Radius and damage are read when DoDamage runs, not when it is scheduled.
        /// </summary>
        public SharedFloat m_sharedRadius;
        public SharedFloat m_sharedDamage;
        /// <summary>
        /// Selects the path with the spawned impact effect and warning marker.
        /// </summary>
        public bool AttackSourceByHand;

        private enum Hand
        {
            None = 0,
            RightHand = 1,
            LeftHand = 2,
            Max,
        }


        /// <summary>
        /// Sent as an int with SHOW_ZOMBIE_ATTACK: 0 none, 1 right hand, 2 left hand.
        /// </summary>
        [SerializeField]
        private Hand m_hand;
        [SerializeField]
        private float m_delay;
        [SerializeField]
        private bool m_beShakeCam = true;
        private EnemyModel m_enemy;

        private Transform target;
        private GameObject EffectGo;
        private GameObject WarningGo;

        /// <summary>
        /// Aim point used in PVE to find the covers next to the hit.
        /// </summary>
        private SharedVector3 m_target;

        public override void OnStart()
        {
            m_enemy = GetComponent<EnemyModel>();
            if (AttackSourceByHand)
            {
                target = GameModeManager.Instance.GetEnemyTarget(3, m_enemy.enemy_type);
                EffectGo = ResoucesLoading.Instance.Instantiate(ResoucesLoading.SHBOSSHiTBOMB);
                WarningGo = ResoucesLoading.Instance.Instantiate(ResoucesLoading.GRENADE_WARNING_GREEN);
                EffectGo.SetActive(false);

                WarningGo.transform.position = target.position;

                EffectGo.transform.position = Vector3.zero;
                // The effect sits on the target, so damage from the hand path centres there.
                EffectGo.transform.position = target.position;

                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                {
                    CoversManager.Instance.WarnningPartners(target.position, 2.5f);
                }
            }
            m_target = (SharedVector3)Owner.GetVariable("m_AimTargetV");
        }
        public override TaskStatus OnUpdate()
        {
            // Each call adds a separate timer; the task does not wait for the hit.
            TimerUtil.In(m_delay, new TimerUtil.Callback(DoDamage));
            return TaskStatus.SUCCESS;
        }
        void DoDamage()
        {
            var type = DamageInfo.DamageType.EnemyAxe;

            DamageInfo damage = null;

            //  霸天虎专用
            if (AttackSourceByHand)
            {
                damage = new DamageInfo(m_enemy, type, EffectGo.transform, m_sharedDamage.Value);
                EffectGo.SetActive(true);
                AudioMusicManager.PlayEffectByID("Zombie_Shield_Clap");
                // The warning marker is removed as the hit lands, and the effect one second later.
                ResoucesLoading.Instance.Remove(WarningGo.transform);
                TimerUtil.In(1f, () => { ResoucesLoading.Instance.Remove(EffectGo.transform); });
            }
            else
            {
                // 普通的亲卫队
                damage = new DamageInfo(m_enemy, type, this.transform, m_sharedDamage.Value);
            }

            // PVE uses the PveBlockers mask; other modes use a mask with only the Police layer bit
            // set.
            int mask = GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve ?
                Layers.Mask.PveBlockers : 1 << Layers.Police;
            BattleUtil.AttackMulti(damage, m_sharedRadius.Value, mask);
            // Hit is filled by AttackMulti; when it is null nothing was hit, so no animation
            // signal and no camera shake follow.
            var hit = damage.Hit;
            if (hit != null)
            {
                /// 根据掩体点确定 亲卫队的攻击方法
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                {
                    // The signal goes out once per cover within 2 units whose owners include
                    // "Player": two such covers send it twice, and none sends nothing.
                    var list = CoversManager.Instance.GetNearbyCover(m_target.Value, 2f);

                    for (int i = 0; i < list.Count; i++)
                    {
                        var owners = list[i].GetOwners();
                        if (owners.Contains("Player"))
                        {
                            vp_GlobalEvent<EnemyModel, int>.Send(EventName.SHOW_ZOMBIE_ATTACK, m_enemy, (int)m_hand);

                        }
                    }
                }
                else
                {
                    /// 设置亲卫队的手的状态
                    vp_GlobalEvent<EnemyModel, int>.Send(EventName.SHOW_ZOMBIE_ATTACK, m_enemy, (int)m_hand);

                }
                if (m_beShakeCam)
                {
                    // Shakes the camera with strength 2 at this enemy's position.
                    vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 2, transform.position);
                }
            }
        }
    }
}
