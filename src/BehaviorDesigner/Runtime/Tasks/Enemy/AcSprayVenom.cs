/*
 * Action that launches a venom projectile from the enemy's right hand or head toward the shared
 * aim position m_AimTargetV. It spawns the SPRAYVENOM prefab and sends it a DOPATHHANDLE event.
 * The event carries the path settings, the prefab's CreateZombieBomb.CreateBomb as callback and
 * the bomb info. In PvE it also warns cover partners near the target. It fails only when the tree
 * has no m_AimTargetV of type SharedVector3.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class AcSprayVenom : Action
    {
        private EnemyModel m_enemyModel;
        private SharedVector3 m_target;
        /// <summary>
        /// Reused on every launch; each field the code sets is overwritten before the event is
        /// sent.
        /// </summary>
        private CreateZombieBomb.BombInfo m_bombinfo;
        private PathHandle.PathHandleinfo m_pathInfo;
        [SerializeField]
        private SharedFloat m_speed;
        [SerializeField]
        private E_Position m_pos;
        private enum E_Position
        {
            E_Hand=0,
            E_Head,
        }
        

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Looked up on every tick rather than cached, and the null check below covers a
            // missing or differently typed variable.
            m_target = Owner.GetVariable("m_AimTargetV") as SharedVector3;
            if (m_target != null)
            {
                GameObject go = ResoucesLoading.Instance.Instantiate(ResoucesLoading.SPRAYVENOM);
                // The default branch matches E_Hand, so any unexpected value fires from the right
                // hand.
                switch (m_pos)
                {
                    case E_Position.E_Hand:
                        go.transform.position = m_enemyModel.Rhand.transform.position;
                        break;
                    case E_Position.E_Head:
                        go.transform.position = m_enemyModel.HitPoint.transform.position;
                        break;
                    default:
                        go.transform.position = m_enemyModel.Rhand.transform.position;
                        break;
                }
               
                m_bombinfo.m_ID = m_enemyModel.enemyAI_ID;
                m_bombinfo.m_target = m_target.Value;
                m_pathInfo.m_speed = m_speed.Value;
                m_pathInfo.m_target = m_target.Value;
                CreateZombieBomb czb = go.GetComponent<CreateZombieBomb>();
                // DontRequireReceiver lets the send pass without complaint when nothing on the
                // spawned object listens for DOPATHHANDLE.
                vp_TargetEvent<PathHandle.PathHandleinfo, PathHandle.ArgCallback, object>.Send(go.gameObject, EventName.DOPATHHANDLE, m_pathInfo, czb.CreateBomb, m_bombinfo, vp_TargetEventOptions.DontRequireReceiver);
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                {
                    // Uses the same 2.5-unit radius as the cover check in ACWarnningUI.
                    CoversManager.Instance.WarnningPartners(m_target.Value, 2.5f);
                }
               
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }

        }
    }
}
