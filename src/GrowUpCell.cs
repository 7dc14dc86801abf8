/*
 * Shows one row of the level-based diamond reward list and lets the player claim it. The owner
 * must call SetData to set the row's level and amount before UpdateUI, which stores the row's
 * index, fills the texts and sets the button state. The button state comes from static state in
 * GrowUpActivity (m_yet_join, m_reward_id, m_isGetReward) and the player's level. Because every
 * row re-runs UpdateBtn on MONEY_ACTIVITY_UPDATE_UI, a claim in one row refreshes all the others.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LogSystem;
using UnityEngine;
using UnityEngine.UI;

//成长基金
public class GrowUpCell : MonoBehaviour
{
    private int m_level;
    private ObscuredInt m_diamond = 0;
    private bool m_isGet;
    private Text m_number;
    private Text m_info;
    private Button m_enter;
    private Button m_enterGray;
    /// <summary>
    /// Stays -1 until UpdateUI assigns the row's index, which UpdateBtn and GetReward use as the
    /// slot in GrowUpActivity.m_isGetReward.
    /// </summary>
    private int m_cellTag = -1;
    private GameObject m_objGray1, m_objGray2;
    void Awake()
    {
        m_number = transform.Find("number").GetComponent<Text>();
        m_info = transform.Find("info").GetComponent<Text>();
        m_enter = transform.Find("enter").GetComponent<Button>();
        m_enterGray = transform.Find("enter_gray").GetComponent<Button>();
        m_objGray1 = transform.Find("enter_gray/enterTextImg_gray").gameObject;
        m_objGray2 = transform.Find("enter_gray/enterTextImg_yes").gameObject;
        m_enterGray.interactable = false;
        // Registered here and removed in OnDestroy, so a destroyed row no longer receives the
        // broadcast.
        vp_GlobalEvent.Register(EventName.MONEY_ACTIVITY_UPDATE_UI, UpdateBtn);
    }
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.MONEY_ACTIVITY_UPDATE_UI, UpdateBtn);
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void UpdateUI(int tag)
    {
        m_cellTag = tag;
        m_number.text = m_diamond + MoneyActivityConst.str3;
        m_info.text = MoneyActivityConst.str1 + m_level + MoneyActivityConst.str2;
        UpdateBtn();
    }
    public void UpdateBtn()
    {
        // Until the player has joined, every row shows the gray button with the not-available
        // image, whatever the level.
        if (GrowUpActivity.m_yet_join == 0)
        {
            m_enter.gameObject.SetActive(false);
            m_enterGray.gameObject.SetActive(true);
            m_objGray1.SetActive(true);
            m_objGray2.SetActive(false);
            return;
        }
        // A row is claimable only if its index is not past the m_reward_id cursor and the player
        // has reached its level. For example, with m_reward_id 2, row 3 stays gray even when the
        // level is met.
        if (m_cellTag <= GrowUpActivity.m_reward_id && (int)PlayerDataManager.GetInstance().GetPlayerLevel() >= m_level)
        {
            // 0 means unclaimed and shows the live button; any other value shows the gray button
            // with the already-claimed image.
            if (GrowUpActivity.m_isGetReward[m_cellTag] == 0)
            {
                m_enter.gameObject.SetActive(true);
                m_enterGray.gameObject.SetActive(false);
            }
            else
            {
                m_enter.gameObject.SetActive(false);
                m_enterGray.gameObject.SetActive(true);
                m_objGray1.SetActive(false);
                m_objGray2.SetActive(true);
            }
        }
        else
        {
            m_enter.gameObject.SetActive(false);
            m_enterGray.gameObject.SetActive(true);
            m_objGray1.SetActive(true);
            m_objGray2.SetActive(false);
        }
    }

    public void SetData(int level, int diamond)
    {
        this.m_level = level;
        this.m_diamond = diamond;
    }

    public void GetReward()
    {
        GrowUpActivity.m_isGetReward[m_cellTag] = 1;
        // Advances the cursor so that the next row index can pass the check in UpdateBtn.
        GrowUpActivity.m_reward_id++;
        // Persists the claimed flag and cursor before the diamonds are credited and the other rows
        // are notified.
        MoneyActivitySave.SaveAll();
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "恭喜您获得" + m_diamond + "钻石");
        UpdateBtn();
        PlayerDataManager.GetInstance().DiamondsChange(m_diamond);
        vp_GlobalEvent.Send(EventName.MONEY_ACTIVITY_UPDATE_UI);
        vp_GlobalEvent.Send(EventName.CHANGE_MONEY_ACTIVITY_TIPS);
    }
}
