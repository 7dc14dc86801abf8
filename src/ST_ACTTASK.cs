/// <summary>
/// 活动任务配置（active_mission 表的一行）。值类型：UDActMgr.GetConfig 直接给数组元素赋值。
/// </summary>
public struct ST_ACTTASK
{
    public int m_chapter;       //第几章（天）
    public int m_chapterCount;  //章内任务序号
    public string m_Desciption; //描述
    public int m_readType;      //1 读取当前状态 2 累计
    /// <summary>
    /// Stored as a plain int, so table values are not checked against EN_CDTYPE's members when the
    /// struct is filled.
    /// </summary>
    public int m_cdtType;       //完成条件类型 EN_CDTYPE
    public int m_cdtCount;      //完成所需数量
    public string m_Name;       //名称
    public int m_cdtCondition;  //条件参数（关卡号、星期几、商品id）
}
