/*
 * Behavior-tree shared variable holding a string list, which starts as an empty list so readers
 * never meet null at first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// 游戏自定义的行为树共享变量: 字符串列表, 如技能ID列表(m_lskillIds). 初始为空集合.
    /// </summary>
    public class SharedListStr : SharedVariable<List<string>>
    {
        public SharedListStr()
        {
            mValue = new List<string>();
        }
    }
}
