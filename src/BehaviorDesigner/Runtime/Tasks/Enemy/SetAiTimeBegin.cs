/*
 * Starts the AI timer. When m_aiTime is 0 or less it stores the absolute deadline Time.time plus a
 * duration and succeeds; while a deadline is stored it fails.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiTimeBegin : BehaviorDesigner.Runtime.Tasks.Action
    {
        /// <summary>
        /// Names of AI values looked up on the model to get the lower and upper bounds.
        /// </summary>
        [SerializeField]
        private string m_lowtime;
        [SerializeField]
        private string m_uppertime;
        /// <summary>
        /// Fixed duration used when no bound name is set; it is separate from the shared variable
        /// of the same name.
        /// </summary>
        [SerializeField]
        public float m_aiTime;
        
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            var aiTime = (SharedFloat)Owner.GetVariable("m_aiTime");
            if (aiTime.Value <= 0)
            {
                // Only m_lowtime is checked. Example: bounds 2 and 4 at Time.time 10 give a
                // deadline between 12 and 14.
                if (m_lowtime != null && !m_lowtime.Equals(string.Empty))
                {
                    float temp = UnityEngine.Random.Range(m_enemyModel.GetAiFloatValue(m_lowtime), m_enemyModel.GetAiFloatValue(m_uppertime));
                    Owner.SetVariableValue("m_aiTime", UnityEngine.Time.time + temp);
                }
                else
                {
                    float temp = this.m_aiTime;
                    Owner.SetVariableValue("m_aiTime", UnityEngine.Time.time + temp);
                }
                return TaskStatus.SUCCESS;
            }
            return TaskStatus.FAILURE;
        }
    }
}
