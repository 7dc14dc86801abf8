/*
 * Panel listing online-time rewards. Awake refreshes SaveManager's online data, reads one reward
 * id per row of online_time_reward, and clones a hidden template ActivityItem into the grid for
 * each entry in OnlineStates. On enable it copies MainUi's shared timer and draws each item's
 * state. Update then, roughly once a second, gives each item its remaining time, which is its
 * condition minus OnlineTime, and its current state.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineUI : MonoBehaviour
{
    private ActivityItem m_item;
    private Button m_closeButton;
    private int[] m_rewardsArray;
    private GridLayoutGroup m_grid;
    private ActivityItem[] m_itemArray;
    private GameObject go;

    private float m_beginTime;
    /// <summary>
    /// Tick threshold in seconds for Update's refresh.
    /// </summary>
    private float m_intervalTime = 0.99f;
    void Awake()
    {
        SaveManager.Instance.SaveOnlineData();
        // Save is called before Load, in that order, before any state is read below.
        SaveManager.Instance.LoadOnlineData();
        m_item = transform.Find("ActivityItem").GetComponent<ActivityItem>();
        m_item.gameObject.SetActive(false);
        m_grid = transform.Find("scrollrect/grid").GetComponent<GridLayoutGroup>();
        m_closeButton = transform.Find("CloseBtn").GetComponent<Button>();
        m_rewardsArray = new int[online_time_reward.Instance().num()];
        // Table ids are 1-based strings, so slot i-1 holds id i; with 3 rows the ids read are "1",
        // "2" and "3".
        for (int i = 1; i <= m_rewardsArray.Length; i++)
        {
            m_rewardsArray[i - 1] = online_time_reward.Instance().getIntById(i.ToString(), "reward_ID");
        }
        m_itemArray = new ActivityItem[SaveManager.Instance.OnlineStates.Length];
        for (int i = 0; i < m_itemArray.Length; i++)
        {
            m_itemArray[i] = CreateItem();
            // Item i takes reward slot i, so OnlineStates must not have more entries than the
            // reward table has rows, or this index goes out of range.
            m_itemArray[i].CreateAward(m_rewardsArray[i]);
        }
    }

    private ActivityItem CreateItem()
    {
        // The go field only ever holds the most recent clone; each item is reached later through
        // m_itemArray.
        go = (GameObject)Instantiate(m_item.gameObject);
        go.SetActive(true);
        // SetParent keeps the world position by default, so the local position, rotation and scale
        // are reset afterwards to sit cleanly in the grid.
        go.transform.SetParent(m_grid.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        ActivityItem _item = go.GetComponent<ActivityItem>();
        return _item;
    }
    void OnEnable()
    {
        // Starting from MainUi's timer rather than zero keeps this panel's ticks in step with that
        // shared value.
        m_beginTime = MainUi.m_beginTime;
        m_closeButton.onClick.AddListener(CloseUI);
        for (int i = 0; i < m_itemArray.Length; i++)
        {
            m_itemArray[i].UpdateUI((int)SaveManager.Instance.OnlineStates[i], i);
        }
    }
    void OnDisable()
    {
        m_closeButton.onClick.RemoveAllListeners();
    }
    void CloseUI()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        gameObject.SetActive(false);
    }
    void Update()
    {
        m_beginTime += Time.deltaTime;
        // The timer is reset to 0 instead of subtracting the interval, so any overshoot is
        // dropped; 1.02 accumulated becomes 0, not 0.03.
        if (m_beginTime > m_intervalTime)
        {
            m_beginTime = 0;
            for (int i = 0; i < m_itemArray.Length; i++)
            {
                // Remaining time is the condition minus elapsed online time, for example 600 - 450
                // = 150, and it goes negative once the condition has passed.
                m_itemArray[i].UpdateTime(SaveManager.Instance.m_onlineCondition[i]
                    - SaveManager.Instance.OnlineTime);
                m_itemArray[i].UpdateUI((int)SaveManager.Instance.OnlineStates[i], i);
            }
        }
    }
}
