/*
 * Shows or hides the joystick control and the boss UI together, according to m_bVisible. The
 * joystick object is found by name only when m_sceneUI is empty, then cached there.
 * GameObject.Find returns only active objects, so once the joystick is hidden the cached reference
 * is what lets it be shown again.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using System;
    using UnityEngine;

    [TaskCategory("Enemy")]
    class SetFightUi : BehaviorDesigner.Runtime.Tasks.Action
    {
        [SerializeField]
        private bool m_bVisible;

        private GameObject m_sceneUI;
        public override void OnStart()
        {
            var ui = ((SharedGameObject)Owner.GetVariable("m_sceneUI")).Value;
            if (ui == null)
            {
                m_sceneUI = GameObject.Find("joyStickControl");
                Owner.SetVariableValue("m_sceneUI", m_sceneUI);

            }
            else
            {
                m_sceneUI = ui;
            }
        }
        public override TaskStatus OnUpdate()
        {
            m_sceneUI.SetActive(m_bVisible);
            BattleUIManager.Instance.BossUIMgr.transform.gameObject.SetActive(m_bVisible);
            return TaskStatus.SUCCESS;
        }
    }
}
