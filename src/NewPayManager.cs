/*
 * Picks the payment path in a lazily created singleton. The count and money limits default to 9999
 * until GetNewPayConfig reads "count" and "sum" from a JSON node. GetSdkName compares the stored
 * payment count and total spent money with those limits. It returns SMS_ADD or SMS_MINUS, chosen
 * by UseNewUI, while both limits hold, and EXCEED once either is passed.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;

public class NewPayManager
{
    private static NewPayManager m_instance;
    public static NewPayManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                        m_instance = new NewPayManager();
                }
            }
            return m_instance;
        }
    }
    private static readonly object lockHelper = new object();

    public float PayRate { get; private set; }
    public int CountLimit { get; private set; }
    public int MoneyLimit { get; private set; }
    private int curPayCount;

    private bool useNewUI;
    public bool UseNewUI
    {
        get { return useNewUI; }
        set { useNewUI = value; }
    }

    public NewPayManager()
    {
        PayRate = 0;
        CountLimit = 9999;
        MoneyLimit = 9999;
    }

    public void GetNewPayConfig(JSONNode node)
    {
        this.CountLimit = node["count"].AsInt;
        this.MoneyLimit = node["sum"].AsInt;
    }
    /// <summary>
    /// 使用新支付判断
    /// </summary>
    public EN_PAYMENT GetSdkName()
    {
        ObscuredFloat curMoney = SaveManager.Instance.LoadCostMoney();
        // Reads the count from ObscuredPrefs, defaulting to 0 when no value has been stored.
        curPayCount = ObscuredPrefs.GetInt("newpay_paycount", 0);
        // The count test is strict and the money test inclusive. With CountLimit 3, a third stored
        // payment gives EXCEED, while money exactly equal to MoneyLimit still passes.
        if (curPayCount < CountLimit && curMoney <= MoneyLimit)
        {
            if (useNewUI)
            {
                return EN_PAYMENT.SMS_ADD;
            }
            else
            {
                return EN_PAYMENT.SMS_MINUS;
            }
        }
        else
        {
            return EN_PAYMENT.EXCEED;
        }
    }
}
