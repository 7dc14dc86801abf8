/*
 * Drives the E_Golden5 challenge lobby: it shows the best score, the activity dates and the
 * remaining tries, and sends the player into the round. OnEnable hooks the buttons and the
 * PLAYERDATACHANGE and TIME_CONFLICT events, requests the network time and refreshes once.
 * OnDisable removes the close, explain and start click hooks and both events. RefreshUI reruns on
 * every player-data change and can re-enable the start button that TimeConflict turned off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatDogUI : MonoBehaviour
{
    #region Components
    private Button m_ShutDown;          //关闭
    private Button m_explain;           //说明
    private Button m_start;             //开始
    private Button m_explainBack;       //关闭说明

    private Text m_time;        //活动时间
    private Text m_score;        //历史最高分
    private Text m_count;

    private GameObject m_explainPanel;  //说明界面
    #endregion
    void Awake()
    {
        m_ShutDown = transform.Find("panel/background/ShutDown").GetComponent<Button>();
        m_explain = transform.Find("panel/explain").GetComponent<Button>();
        m_start = transform.Find("panel/start").GetComponent<Button>();
        m_explainBack = transform.Find("explainPanel/bg/back").GetComponent<Button>();

        m_time = transform.Find("panel/TimeInterval/TimeIntervalT").GetComponent<Text>();
        m_score = transform.Find("panel/tidemark/integralT ").GetComponent<Text>();
        m_count = transform.Find("panel/start/count").GetComponent<Text>();

        m_explainPanel = transform.Find("explainPanel").gameObject;
    }
    void OnEnable()
    {
        m_ShutDown.onClick.AddListener(delegate()
        {
            // Closing destroys the parent object at once, not just this panel.
            DestroyImmediate(transform.parent.gameObject);
        });
        m_explainBack.onClick.AddListener(delegate()
        {
            m_explainPanel.SetActive(false);
        });
        m_explain.onClick.AddListener(explainBtn);
        m_start.onClick.AddListener(startBtn);

        // The help panel starts hidden each time the lobby opens.
        m_explainPanel.SetActive(false);

        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshUI);
        vp_GlobalEvent.Register(EventName.TIME_CONFLICT, TimeConflict);

        GoldenStatic.RequestNetTime(GoldenStatic.GetNetTime_enter);
        RefreshUI();
    }

    void OnDisable()
    {
        m_ShutDown.onClick.RemoveAllListeners();
        m_explain.onClick.RemoveAllListeners();
        m_start.onClick.RemoveAllListeners();

        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshUI);
        vp_GlobalEvent.Unregister(EventName.TIME_CONFLICT, TimeConflict);
    }

    private void explainBtn()
    {
        m_explainPanel.SetActive(true);
    }
    private void startBtn()
    {
        // the round's end (GlobalLevelData.GoldenLevelEnd) and the tries bought (GoldenStatic.AddFightNum) read this mode
        GoldenStatic.m_curModeType = EN_MODETYPE.E_Golden5;
        GoldenStatic.EnterGoledn(EN_MODETYPE.E_Golden5);
    }
    private void RefreshUI()
    {
        m_score.text = SaveManager.Instance.GetCatDogScore().ToString();

        // Dates come from the P_CatDog entry of GlobalData.m_actTime and are shown as month and
        // day; when that entry is not open, the ended text is shown instead.
        if (GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_CatDog].m_isOpen)
        {
            m_time.text = GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_CatDog].m_startTime.ToString("MM月dd日") + " - " + GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_CatDog].m_endTime.ToString("MM月dd日");
        }
        else
        {
            m_time.text = "活动已结束";
        }
        m_count.text = "今日剩余挑战次数：" + SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden5);

        // With a buy count of 2 or less, start is enabled whatever tries remain; above that, it is
        // enabled only while tries remain. For example, a buy count of 3 with 0 tries disables it,
        // and a buy count of 1 with 0 tries keeps it enabled.
        if (SaveManager.Instance.LoadGoldenTimesBuyCount(EN_MODETYPE.E_Golden5) <= 2)
        {
            m_start.interactable = true;
        }
        else  
        {
            if ((int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden5) > 0)
            {
                m_start.interactable = true;
            }
            else
            {
                m_start.interactable = false;
            }
        }
    }
    /// <summary>
    /// Start stays disabled until the next RefreshUI, which a PLAYERDATACHANGE event triggers and
    /// which may enable it again.
    /// </summary>
    private void TimeConflict()
    {
        m_start.interactable = false;
    }
}
