/*
 * Kidnap action that, while a hostage exists for this enemy's level, turns toward it, switches the
 * hostage's tree to AI_ChaseTarget and plays a voice line. It also starts a countdown view once
 * and keeps returning Running. When the countdown ends, SendPeopleDead kills the hostage found on
 * the latest tick and releases the view. If no hostage is found, the task fails.
 */
using BehaviorDesigner.Runtime.Tasks.Unity.UnityCamera;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Kidnap")]
    public class DelayKill : Action
    {
        int m_kidnapID;
        public EnemyModel m_peopleTrans;

        EnemyModel m_enemyModel;

        CountDownView m_view;
        public override void OnAwake()
        {
           m_peopleTrans=null;
           m_view = null;
           m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            // Queried again on every tick, so m_peopleTrans always refers to the hostage found
            // most recently.
            m_peopleTrans = EnemyBornManager.Instance.GetPeople(m_enemyModel.Level_ID);

            if (m_peopleTrans != null)
            {
                transform.LookAt(m_peopleTrans.transform);
                m_peopleTrans.BehaviorTree.SetVariableValue("m_aiState", (int)AI_STATE.AI_ChaseTarget);
                // enemy_model "8" selects the female clip; any other value plays the male clip.
                if (m_peopleTrans.enemy_model == "8")
                {
                    // Runs on every Running tick, so the clip is forced again each update.
                    AudioMusicManager.PlayEffectForceByID("AI_Famale_01", m_peopleTrans.Audio);
                }
                else {
                    AudioMusicManager.PlayEffectForceByID("AI_male_01", m_peopleTrans.Audio);
                }
                
                if (m_view == null)
                {
                    // The view is placed half a unit above the hostage's hit point and is given
                    // this enemy's Item_power and name.
                    m_view = CountDownCtrl.Instance.Create(m_enemyModel.Item_power, m_peopleTrans.HitPoint.transform.position+Vector3.up*0.5f,m_enemyModel.name);

                    // The view is created once per countdown and subscribed once, so the handler
                    // fires once when that countdown ends.
                    m_view.m_onTimeover += SendPeopleDead;
                }

                return TaskStatus.Running;

            }
            else {

                return TaskStatus.Failure;
            }
                
        }

        void SendPeopleDead()
        {
            // Kills the hostage the latest tick found, unsubscribes from this countdown's view and
            // clears it.
            m_peopleTrans.SelfDead();
            m_view.m_onTimeover -= SendPeopleDead;
            // Clearing the field lets a later tick that still finds a hostage create a fresh
            // countdown.
            m_view = null;
        }
    }
}
