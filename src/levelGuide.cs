/// <summary>
/// 关卡引导配置表（levelGuide）：按关卡配置 ID 读引导敌人、触发条件等。
/// </summary>
public class levelGuide
{
    private static levelGuide m_instance;

    public static levelGuide Instance()
    {
        if (m_instance == null)
        {
            m_instance = new levelGuide();
        }
        return m_instance;
    }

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

    public string[] getArrayById(string id, string key)
    {
        return Table().getArrayById(id, key);
    }
}
