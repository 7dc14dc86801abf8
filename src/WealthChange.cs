/*
 * Runs the wealth-fund panel, where the player pays a tier's diamond cost and receives a random
 * amount within that tier's range. Tiers are taken in order. m_wealthIndex is the 0-based next
 * tier, and its table row id is m_wealthIndex + 1 as a string. The static fields are shared with
 * MoneyActivitySave, which persists m_wealthIndex and m_getDiamonds. UpdateUI reloads the current
 * tier, rebuilds the history list and sets the join button, and it re-runs on the CHANGE_DIAMOND
 * and CHANGE_MONEY_ACTIVITY_TIPS events. JoinWealth checks diamonds, rolls the amount, adjusts the
 * balance, advances the index, saves, refreshes and broadcasts.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;
using UnityEngine.UI;
//财富基金
public class WealthChange : MonoBehaviour
{
    public static int m_wealthIndex = 0;
    /// <summary>
    /// Sized once, at static initialization, by the tier count. Slot i holds the amount received
    /// for tier i + 1.
    /// </summary>
    public static int[] m_getDiamonds = new int[WealthActivity.Instance().num()];
    public static ObscuredInt m_jomin_limit = 0;//参与购买条件RMB
    public static ObscuredInt m_diamond_cost = 0;//参与购买条件钻石
    public static ObscuredInt m_diamond_get_lowest = 0;//参与购买获得钻石范围-低
    public static ObscuredInt m_diamond_get_highest = 0;//参与购买获得钻石范围-高
    /// <summary>
    /// The displayed maximum. The roll in GetRandomDiamond uses m_diamond_get_highest instead.
    /// </summary>
    public static ObscuredInt m_show_diamond_get_highest = 0;//参与购买获得钻石范围-高
    /// <summary>
    /// Blocks a second instantiation until CloseWealthActivity clears it.
    /// </summary>
    private static bool m_isOpen = false;
    private Text m_shengyu;
    private Text m_needConsume1;
    private Text m_needConsume2;
    private Text m_needInvest;
    private Text m_getDiamond;
    private Button m_enter;
    private Button m_enter_gray;
    private Image m_needConsumeBG;
    private GameObject m_needInvestBG;
    private GameObject m_noLogBG;
    private GameObject m_getDiamondBG;
    private GameObject m_over1;
    private GameObject m_over2;
    /// <summary>
    /// Row template for the history list; it is not looked up in Awake.
    /// </summary>
    public GameObject m_wealthCell;
    private GameObject m_objGray1, m_objGray2;
    private RectTransform m_rt;
    void Awake()
    {
        m_rt = transform.Find("growUpCanvas/moneyBoard/Scoll/Content").GetComponent<RectTransform>();
        m_objGray1 = transform.Find("growUpCanvas/moneyBoard/btnImage/enter_gray/enterTextImg_gray").gameObject;
        m_objGray2 = transform.Find("growUpCanvas/moneyBoard/btnImage/enter_gray/enterTextImg_yes").gameObject;

        m_over1 = transform.Find("growUpCanvas/moneyBoard/over1").gameObject;
        m_over2 = transform.Find("growUpCanvas/moneyBoard/over2").gameObject;
        m_getDiamondBG = transform.Find("growUpCanvas/moneyBoard/getDiamondBG").gameObject;
        m_noLogBG = transform.Find("growUpCanvas/moneyBoard/noLogBG").gameObject;
        m_shengyu = transform.Find("growUpCanvas/moneyBoard/shengyuBG/shengyu").GetComponent<Text>();
        m_needConsume1 = transform.Find("growUpCanvas/moneyBoard/needConsumeBG/needConsume1").GetComponent<Text>();
        m_needConsume2 = transform.Find("growUpCanvas/moneyBoard/needConsumeBG/needConsume2").GetComponent<Text>();
        m_needConsumeBG = transform.Find("growUpCanvas/moneyBoard/needConsumeBG").GetComponent<Image>();
        m_needInvestBG = transform.Find("growUpCanvas/moneyBoard/needInvestBG").gameObject;
        m_needInvest = transform.Find("growUpCanvas/moneyBoard/needInvestBG/needInvest").GetComponent<Text>();
        m_getDiamond = transform.Find("growUpCanvas/moneyBoard/getDiamondBG/getDiamond").GetComponent<Text>();
        m_enter = transform.Find("growUpCanvas/moneyBoard/btnImage/enter").GetComponent<Button>();
        m_enter_gray = transform.Find("growUpCanvas/moneyBoard/btnImage/enter_gray").GetComponent<Button>();
        // The gray button is display-only and never clickable.
        m_enter_gray.interactable = false;
        // JoinWealth sends OPEN_BIG_DIAMOND when the player lacks diamonds, and OpenDiamond
        // answers it.
        vp_GlobalEvent.Register(EventName.OPEN_BIG_DIAMOND, OpenDiamond);
        vp_GlobalEvent.Register(EventName.CHANGE_DIAMOND, UpdateUI);
        vp_GlobalEvent.Register(EventName.CHANGE_MONEY_ACTIVITY_TIPS, UpdateUI2);
    }
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.OPEN_BIG_DIAMOND, OpenDiamond);
        vp_GlobalEvent.Unregister(EventName.CHANGE_DIAMOND, UpdateUI);
        vp_GlobalEvent.Unregister(EventName.CHANGE_MONEY_ACTIVITY_TIPS, UpdateUI2);
    }
    // Use this for initialization
    void Start()
    {
        // Runs after Awake has resolved every UI reference.
        UpdateUI();
    }

    // Update is called once per frame
    void Update()
    {
    }



    public void OpenDiamond()
    {
        PresentModel.m_isDeficiency = true;
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WEALTHACTIVITY;
        PopUiManager.GetInstance().ShowBigDiamond();
    }
    public void UpdateDiamonds()
    {
        m_shengyu.text = MoneyActivityConst.str4 + PlayerDataManager.GetInstance().Diamonds;
    }
    public static void UpdateData()
    {
        // Reads the current tier's row. Index 0 maps to id "1".
        m_jomin_limit = WealthActivity.Instance().getIntById((m_wealthIndex + 1).ToString(), "jomin_limit");
        m_diamond_cost = WealthActivity.Instance().getIntById((m_wealthIndex + 1).ToString(), "diamond_cost");
        m_diamond_get_lowest = WealthActivity.Instance().getIntById((m_wealthIndex + 1).ToString(), "diamond_get_lowest");
        m_diamond_get_highest = WealthActivity.Instance().getIntById((m_wealthIndex + 1).ToString(), "diamond_get_highest");
        m_show_diamond_get_highest = WealthActivity.Instance().getIntById((m_wealthIndex + 1).ToString(), "show_diamond_get_highest");
    }

    public void UpdateUI2()
    {
        UpdateUI();
    }
    public void UpdateUI()
    {
        UpdateData();
        UpdateDiamonds();
        if (IsJoinAll())
        {
            m_needConsume1.text = string.Empty;
            m_needConsume2.text = string.Empty;
            m_needConsumeBG.gameObject.SetActive(false);
            m_needInvest.text = string.Empty;
            m_getDiamond.text = string.Empty;
            m_needInvestBG.SetActive(false);
            m_getDiamondBG.SetActive(false);
            m_over1.SetActive(true);
            m_over2.SetActive(true);
        }
        else
        {
            m_over1.SetActive(false);
            m_over2.SetActive(false);
            m_getDiamondBG.SetActive(true);
            m_needInvestBG.SetActive(true);
            m_needConsumeBG.gameObject.SetActive(true);
            // Shows recharge so far beside the requirement. m_needInvest receives the displayed
            // maximum, and m_getDiamond receives the cost.
            m_needConsume1.text = string.Empty + MoneyActivityChange.m_rmb;
            m_needConsume2.text = string.Empty + m_jomin_limit;
            m_needInvest.text = string.Empty + m_show_diamond_get_highest;
            m_getDiamond.text = string.Empty + m_diamond_cost;
        }
        Transform parent = transform.Find("growUpCanvas/moneyBoard/Scoll/Content");
        GameObject obj = parent.gameObject;
        int childCount = obj.transform.childCount;
        // Destroy takes effect at the end of the frame, so the child count taken before the loop
        // stays valid and the indices do not shift during it.
        for (int i = 0; i < childCount; i++)
        {
            GameObject _child = obj.transform.GetChild(i).gameObject;
            Destroy(_child);
        }
        // Vertical spacing between history rows.
        int offset = 47;

        for (int i = 0; i < m_wealthIndex; i++)
        {
            int diamondCost = WealthActivity.Instance().getIntById((i + 1).ToString(), "diamond_cost");
            // Centres the rows on y = 0 using integer division. For three rows the first y is
            // 47*2/2 = 47, giving 47, 0 and -47. For two rows it gives 23 and -24.
            Vector3 pos = new Vector3(0, offset * (m_wealthIndex - 1) / 2 + -offset * i, 0);
            GameObject item = Instantiate(m_wealthCell, pos, Quaternion.identity) as GameObject;
            // Passing false keeps pos as a local position under the content object.
            item.transform.SetParent(parent, false);
            Text diamond2Text = item.transform.Find("diamond2").GetComponent<Text>();
            Text diamond4Text = item.transform.Find("diamond4").GetComponent<Text>();
            diamond2Text.text = string.Empty + diamondCost;
            diamond4Text.text = string.Empty + m_getDiamonds[i];

        }
        // Gives the scroll content a height of 47 per finished tier so the scroll range matches
        // the list.
        m_rt.sizeDelta = new Vector2(m_rt.sizeDelta.x, offset * m_wealthIndex);
        // The empty-history background shows only before the first tier is taken.
        if (m_wealthIndex == 0)
        {
            m_noLogBG.SetActive(true);
        }
        else
        {
            m_noLogBG.SetActive(false);
        }
        // Three states: all tiers done shows the gray button with the finished image; recharge met
        // shows the live button; otherwise the gray not-available image shows. Diamonds are not
        // checked here, and JoinWealth handles a shortfall.
        if (IsJoinAll())
        {
            m_enter.gameObject.SetActive(false);
            m_enter_gray.gameObject.SetActive(true);
            m_objGray1.SetActive(false);
            m_objGray2.SetActive(true);
        }
        else if (IsCanJoin())
        {
            m_enter.gameObject.SetActive(true);
            m_enter_gray.gameObject.SetActive(false);
        }
        else
        {
            m_enter.gameObject.SetActive(false);
            m_enter_gray.gameObject.SetActive(true);
            m_objGray1.SetActive(true);
            m_objGray2.SetActive(false);
        }

    }
    public static void OpenWealthActivity()
    {
        if (m_isOpen == false)
        {
            // Requires OpenMoneyActivity to have run first, because it hides the hub instance
            // stored there.
            MoneyActivityChange.m_moneyActivity.SetActive(false);
            m_isOpen = true;
            GameObject Go = Instantiate(Resources.Load("MoneyActivity/wealthActivity"), Vector3.zero, Quaternion.identity) as GameObject;
            Go.name = "wealthActivity";
        }
    }
    public void CloseWealthActivity()
    {
        m_isOpen = false;
        // Relies on the name assigned in OpenWealthActivity, then shows the hub again.
        Destroy(GameObject.Find("wealthActivity"));
        MoneyActivityChange.m_moneyActivity.SetActive(true);
    }
    public int GetRandomDiamond()
    {
        // The int overload excludes its upper bound, hence the + 1. A range of 100 to 200 can
        // yield both 100 and 200.
        return Random.RandomRange(m_diamond_get_lowest, m_diamond_get_highest + 1);
    }

    public bool IsJoinAll()
    {
        // Once the index reaches the tier count, no tier is left to join.
        if (m_wealthIndex >= WealthActivity.Instance().num())
        {
            return true;
        }
        return false;
    }
    public static bool IsCanJoin()
    {

        // Compares the counted recharge total with the current tier's requirement, so UpdateData
        // must have run for that tier.
        if ((int)MoneyActivityChange.m_rmb >= m_jomin_limit)
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    public static bool IsCanDiamonds()
    {
        if ((int)PlayerDataManager.GetInstance().Diamonds >= m_diamond_cost)
        {
            return true;
        }
        return false;

    }
    /// <summary>
    /// True only when the current tier's recharge and diamond conditions both hold.
    /// </summary>
    public static bool IsShowTips()
    {
        if (IsCanJoin() && IsCanDiamonds())
        {
            return true;
        }
        return false;
    }
    public void JoinWealth()
    {
        // A shortfall changes no state and only raises the diamond purchase popup through the
        // event.
        if (IsCanDiamonds() == false)
        {
            vp_GlobalEvent.Send(EventName.OPEN_BIG_DIAMOND);
            return;
        }
        // Reached only through the live button, which shows only while IsJoinAll is false, so
        // m_wealthIndex is a valid slot.
        int random = GetRandomDiamond();
        // Stored before the index advances, so the roll lands in the current tier's slot.
        m_getDiamonds[m_wealthIndex] = random;
        // Cost and payout are applied as two separate changes. With cost 500 and a roll of 650,
        // the balance ends 150 higher.
        PlayerDataManager.GetInstance().DiamondsChange(-m_diamond_cost);
        PlayerDataManager.GetInstance().DiamondsChange(random);
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "恭喜您获得" + random + "钻石");
        m_wealthIndex++;
        // Saves after the increment, so the stored index already points at the next tier.
        MoneyActivitySave.SaveAll();
        UpdateUI();
        // This panel re-runs UpdateUI through UpdateUI2, and any other listener of the event
        // refreshes too.
        vp_GlobalEvent.Send(EventName.CHANGE_MONEY_ACTIVITY_TIPS);
    }
}
