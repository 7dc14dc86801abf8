/// <summary>
/// 关卡引导配置表（levelGuide）：按关卡配置 ID 读引导敌人、触发条件等。
/// </summary>
public class levelGuide
{
    private static levelGuide m_instance;

    /// <summary>
    /// Creates the shared instance lazily on the first call. The object holds no state, so every
    /// lookup goes through Table.
    /// </summary>
    public static levelGuide Instance()
    {
        if (m_instance == null)
        {
            m_instance = new levelGuide();
        }
        return m_instance;
    }

    /// <summary>
    /// The reader is fetched from ConfigManager on each lookup rather than stored in a field.
    /// </summary>
    private static CSVReader Table()
    {
        return ConfigManager.GetCsvData("levelGuide");
    }

    public string getById(string id, string key)
    {
        return Table().getById(id, key);
    }

    public int getIntById(string id, string key)
    {
        return Table().getIntById(id, key);
    }

    /// <summary>
    /// 没有配置（-1）时为空数组：born_delay 有值才是「引导ID|延时」两项。
    /// </summary>
    public string[] getArrayById(string id, string key)
    {
        string value = Table().getById(id, key);
        // "-1" yields an empty array; any other value is split on '|'. For example, "5|2" gives
        // ["5","2"], and a value without '|' gives a single element.
        return value == "-1" ? new string[0] : value.Split('|');
    }
}
