/*
 * Lazily created singleton holding one public DateTime, m_netTime, which keeps DateTime's default
 * value until some caller assigns it.
 */
using System;

// 最近一次从时间服务器取得的网络时间
public class NetTimeManager
{
    private static NetTimeManager m_instance;
    public static NetTimeManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new NetTimeManager();
            }
            return m_instance;
        }
    }

    public DateTime m_netTime;
}
