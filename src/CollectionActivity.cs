/*
 * Shows the collect activity panel: its dates, its rules, how many collect items the player holds,
 * and five reward slots. OnEnable wires the rule and close buttons and subscribes to
 * REFRESH_COLLECTION_ACT; each event hands a CollectActiveInfo to RefreshData, which fills the
 * texts and the slots. OnDisable removes those hooks, so a disabled panel receives no updates.
 */
using UnityEngine;
using pvp;
using UnityEngine.UI;

public class CollectionActivity : MonoBehaviour
{
    /// <summary>
    /// 集字
    /// </summary>

    private Text m_titleText;                       // 标题文字
    private Text m_timeText;                        // 时间文字
    private Text m_collectText;                     // 收集品(数量)文字
    private Text m_ruleText;                        // 规则文字
    private Button m_ruleButton;                    // 规则按钮
    private Button m_ruleCloseButton;               // 规则关闭按钮
    private Button m_closeButton;                   // 关闭按钮
    private GameObject m_rulePanel;                 // 规则面板

    private CollectionItem[] m_items;               // 商品项

    void Awake()
    {
        m_titleText = transform.Find("TitleBg/TitleText").GetComponent<Text>();
        m_timeText = transform.Find("TimeText").GetComponent<Text>();
        m_collectText = transform.Find("CollecBG/CollectText").GetComponent<Text>();
        m_ruleText = transform.Find("RulePanel/bg/scrollrect/ruleInfo").GetComponent<Text>();
        m_ruleButton = transform.Find("RuleButton").GetComponent<Button>();
        m_closeButton = transform.Find("CloseButton").GetComponent<Button>();
        m_ruleCloseButton = transform.Find("RulePanel/bg/closeButton").GetComponent<Button>();

        m_rulePanel = transform.Find("RulePanel").gameObject;

        // There are five slots, found as AwardScroll/grid/Award1 to Award5; RefreshData fills them
        // by index after sorting.
        m_items = new CollectionItem[5];
        for (int i = 0; i < m_items.Length; i++)
        {
            m_items[i] = transform.Find("AwardScroll/grid/Award" + (i + 1)).GetComponent<CollectionItem>();
        }
    }

    void OnEnable()
    {
        m_rulePanel.SetActive(false);
        m_ruleButton.onClick.AddListener(delegate()
       {
           m_rulePanel.SetActive(true);
       });
        m_ruleCloseButton.onClick.AddListener(delegate()
       {
           m_rulePanel.SetActive(false);
       });
        m_closeButton.onClick.AddListener(delegate()
       {
           DestroyImmediate(transform.parent.gameObject);
       });
        vp_GlobalEvent<CollectActiveInfo>.Register(EventName.REFRESH_COLLECTION_ACT, RefreshData);
    }

    void OnDisable()
    {
        m_ruleButton.onClick.RemoveAllListeners();
        m_ruleCloseButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
        vp_GlobalEvent<CollectActiveInfo>.Unregister(EventName.REFRESH_COLLECTION_ACT, RefreshData);
    }

    public void RefreshData(CollectActiveInfo _data)
    {
        // Both timestamps are turned into strings, parsed by HttpUtility.StrToDateTime, and then
        // shown as yyyy/MM/dd.
        m_timeText.text = HttpUtility.StrToDateTime(_data.start_time_stamp.ToString()).ToString("yyyy/MM/dd") + " - " + HttpUtility.StrToDateTime(_data.end_time_stamp.ToString()).ToString("yyyy/MM/dd");
        m_ruleText.text = _data.rule;
        // The held count is read from ItemManager for the drop item ID that SaveManager has
        // stored, not from the event data.
        m_collectText.text = ItemManager.instance.getItemNumById(SaveManager.Instance.GetCollectDropID()).ToString();


        // Sorts the event's reward list in place by ascending reward_level, so the lowest level
        // lands in Award1: levels 3, 1, 2 end as Award1=1, Award2=2, Award3=3. When the event
        // comes from CollectionItem, this is the same list object that CollectionManager keeps.
        _data.reward_info.Sort(delegate(CollectRewardInfo left, CollectRewardInfo right)
        {
            return left.reward_level.CompareTo(right.reward_level);
        });

        for (int i = 0; i < _data.reward_info.Count; i++)
        {
            m_items[i].GetData(_data.reward_info[i]);
        }
    }
}
