using UnityEngine;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// 游戏自定义的行为树共享变量: 路径点/掩体点列表(m_allTarget, 全局 m_allNextTarget 等). 初始为空集合.
    /// </summary>
    public class SharedVec3List : SharedVariable<List<Vector3>>
    {
        public SharedVec3List()
        {
            mValue = new List<Vector3>();
        }
    }
}
