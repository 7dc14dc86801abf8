/*
 * Builds the shared m_allTarget list of attack points. It gathers every GameObject whose name
 * contains blindage_ and places a point m_back_distance behind each one along that object's own
 * rotation. The last point is stored as m_lastTarget. Points are added only when the shared list
 * is empty, so running the task again keeps the first result.
 */
using BehaviorDesigner.Runtime;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class RoleInit : RoleBaseAction
    {
        private float m_back_distance = 1.5f;
        private List<GameObject> m_targetObj = new List<GameObject>();
        private SharedVec3List m_allPoints;

        public override TaskStatus PlayAction()
        {            
            m_allPoints = Owner.GetVariable("m_allTarget") as SharedVec3List;            
            InitAllPoints();
            return TaskStatus.Success;
        }

        // 初始化所有要攻击的点
        private void InitAllPoints()
        {
            GetObjectByContainStr("blindage_");
            if (m_allPoints.Value.Count == 0)
            {
                for (int i = 0; i < m_targetObj.Count; i++)
                {
                    // Rotating Vector3.back by the object's rotation gives its local backward
                    // direction; for example, an unrotated object at (0,0,5) yields (0,0,3.5).
                    Vector3 temPos= m_targetObj[i].transform.position + m_targetObj[i].transform.rotation * (Vector3.back * m_back_distance);
                    m_allPoints.Value.Add(temPos);
                }
                base.Owner.SetVariableValue("m_lastTarget", m_allPoints.Value[m_allPoints.Value.Count-1]);
            }            
        }
        // 获取所有要攻击到的物体
        private void GetObjectByContainStr(string _str)
        {
            UnityEngine.Object[] tempAllObjs = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
            for (int i = 0; i < tempAllObjs.Length; i++)
            {
                // This is a substring match, so any name containing the marker qualifies, and
                // point order follows the order FindObjectsOfType returns.
                if (tempAllObjs[i].name.Contains(_str.ToString()))
                {
                    m_targetObj.Add((GameObject)tempAllObjs[i]);
                }
            }
        }
    }
}
