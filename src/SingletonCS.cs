/// <summary>
/// 普通 C# 类的单例基类：第一次取 Instance 时创建。
/// </summary>
public class SingletonCS<T> where T : class, new()
{
    /// <summary>
    /// This field is static per closed generic type, so each derived singleton, such as
    /// ColliderCache, keeps its own instance.
    /// </summary>
    private static T m_instance;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new T();
            }
            return m_instance;
        }
    }

    public SingletonCS()
    {
    }
}
