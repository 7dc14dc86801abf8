/*
 * Drone action that starts a 5-second DOTween move toward the tree's m_nextTarget with InOutQuart
 * easing and returns Success at once without waiting; IsFlyAiArrived checks arrival.
 */
using DG.Tweening;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class FlyMoveToPoint : Action
    {
        private EnemyModel m_enemyModel;

        private SharedVector3 m_nextPoint;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;

            // Every call starts a new tween on the same transform.
            m_enemyModel.transform.DOMove(m_nextPoint.Value, 5.0f).SetEase(Ease.InOutQuart);

            return TaskStatus.Success;
        }
    
    }
}
