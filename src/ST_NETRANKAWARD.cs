using System.Collections.Generic;

/// <summary>
/// 服务器下发的一个名次的排行奖励
/// </summary>
public class ST_NETRANKAWARD
{
    public List<GameDefine.ObjectInfo> awards;
}
