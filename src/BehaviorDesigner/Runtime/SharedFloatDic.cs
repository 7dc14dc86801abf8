/*
 * A behavior tree shared variable whose value maps a string key to a float; the constructor gives
 * each instance its own map to fill.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// 游戏自定义的行为树共享变量: 技能冷却表: 技能ID -> 冷却结束时间(m_skillCdTime). 初始为空集合.
    /// </summary>
    public class SharedFloatDic : SharedVariable<Dictionary<string, float>>
    {
        public SharedFloatDic()
        {
            mValue = new Dictionary<string, float>();
        }
    }
}
