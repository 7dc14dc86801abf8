/*
 * Action that uses the enemy's item according to EnemyModel.GetItemValue. Item 402 just reports
 * Success, with no effect in this task; item 403 heals enemies within m_radius; any other value
 * fails. Healing sends ADDENEMYHP with a random amount between this enemy's
 * ItemData.Item_damage_lower and Item_damage_upper to each hit enemy that is alive and below full
 * health.
 */
using UnityEngine;
using vp_FPSdemo;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class AcUseItem : Action
    {
        EnemyModel m_enemyModel;      
        [SerializeField]
        private float m_radius=100;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {

            int  itemValue= m_enemyModel.GetItemValue();

            TaskStatus result = TaskStatus.Failure;

            switch (itemValue)
            { 
                case 402:

                    result = TaskStatus.Success;
                    break;
                case 403:
                    bool cureIsSuccess = DoCure();

                    if (!cureIsSuccess)
                    {
                        result = TaskStatus.Failure;
                    }
                    else {
                        result = TaskStatus.Success;
                    }
                    break;
       
            }

            return result;
          
        }
        bool AddHp(EnemyModel e)
        {

            bool result = false;

            // Float division avoids integer truncation: 50 of 100 HP gives 0.5 and is healed, 100
            // of 100 gives 1 and is skipped, and 0 HP fails the first test.
            if (e.Enemy_CurrentHp>0 && ((float)(e.Enemy_CurrentHp))/((float)(e.enemy_HP))<1)
            {
                result = true;
                // The heal amount comes from the caster's ItemData, not from the healed enemy's.
                float m_addHp = Random.Range(m_enemyModel.ItemData.Item_damage_lower, m_enemyModel.ItemData.Item_damage_upper);
                vp_TargetEvent<float>.Send(e.gameObject, EventName.ADDENEMYHP, m_addHp, vp_TargetEventOptions.DontRequireReceiver);
            }

            return result;
        
        }

        bool DoCure() {

            bool result = false;

            // Each enemy-layer collider is handled separately, so an enemy with several colliders
            // is processed once per collider, and the caster itself is included if it sits on that
            // layer.
            Collider[] enemyCollider = Physics.OverlapSphere(transform.position, m_radius, (1 << Layers.Enemy));
            foreach (Collider cd in enemyCollider)
            {
               EnemyModel enemyModel=cd.GetComponentInParent<EnemyModel>();

               // Overwritten on every pass, so the returned value reflects only the last collider
               // processed; with no colliders it stays false.
               result = AddHp(enemyModel);
         
            }

            return result;
        
        }

        
    }
}
