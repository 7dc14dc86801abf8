/*
 * Loads the state table from StateTranslate into four parallel lists: behavior ID, event ID, end
 * action and condition ID. Index i in every list refers to table row i. GetInstance creates one
 * shared instance on first use and returns it afterwards.
 */
using System.Collections.Generic;
using static GameDefine;
//状态数据
public class StateData
{
	private static StateData m_StateData;

    public List<int> m_ActionList = new List<int>();
    public List<int> m_EventList = new List<int>();
    public List<RoleActionType> m_EndActionList = new List<RoleActionType>();
    public List<ConditiopnID> m_ConditionIDList = new List<ConditiopnID>();

    //构造函数
    public StateData()
	{
        // Every constructed StateData reads the whole table into its own lists, including
        // instances created directly rather than through GetInstance.
        initAllData();
	}

	public static StateData GetInstance()
	{
		if(m_StateData == null)
		{
			m_StateData = new StateData();
		}
		return m_StateData;
	}

    //初始化所有数据
    public void initAllData()
    {
        // The row count is read from StateTranslate on each loop pass, and each column is read as
        // an int. End actions and condition IDs are cast to their enum types.
        for (int i = 0; i < StateTranslate.Instance().num(); i++)
        {
            m_ActionList.Add(StateTranslate.Instance().getInt(i, "BehaveID"));
            m_EventList.Add(StateTranslate.Instance().getInt(i, "EventID"));
            m_EndActionList.Add((RoleActionType)StateTranslate.Instance().getInt(i, "EndBehaveID"));
            m_ConditionIDList.Add((ConditiopnID)StateTranslate.Instance().getInt(i, "ConditionID"));
        }
    }

}
