using UnityEngine;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// 游戏自定义的行为树共享变量: 掩体站位表: 站位坐标 -> 掩体站位信息(m_allTargetDic, m_allBlindageDic). 初始为空集合.
    /// </summary>
    public class SharedDicVec3 : SharedVariable<Dictionary<Vector3, Blindage>>
    {
        public SharedDicVec3()
        {
            mValue = new Dictionary<Vector3, Blindage>();
        }
    }
}
