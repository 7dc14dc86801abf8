/*
 * Shows the player's fight capital as a number and animates it toward each new value. On
 * FIGHTNUMCHANGE, ChangeFightVisible reads the new value, shows an up or down icon and starts
 * UpdateFightNum repeating every 0.05 s. Each tick moves m_curFightNum one step closer and redraws
 * it, and once the two values match the repeat is cancelled and the icon hidden. Start sets the
 * first value directly, without animating.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightCapitalManager : MonoBehaviour
{
    public Sprite m_addPic;
    public Sprite m_minPic;

    /// <summary>
    /// Value the counter is animating toward, while m_curFightNum holds the value currently
    /// displayed.
    /// </summary>
    private int m_newFightNum = 0;
    private int m_curFightNum = 0;

    private Text m_valueNum = null;
    private GameObject m_fightStatus = null;

    void Awake()
    {
        m_valueNum = transform.Find("valueNum").GetComponent<Text>();
        m_fightStatus = transform.Find("fightStatus").gameObject;
    }

    void OnEnable()
    {
        vp_GlobalEvent.Register(EventName.FIGHTNUMCHANGE, new vp_GlobalCallback(ChangeFightVisible));
    }
    
    void Start()
    {
        // The first value is shown at once, so only later changes animate.
        RefreshFightVisible();
    }

    void OnDisable()
    {
        // The handler is registered in OnEnable and unregistered in OnDisable.
        vp_GlobalEvent.Unregister(EventName.FIGHTNUMCHANGE, new vp_GlobalCallback(ChangeFightVisible));
    }

    //刷新当前战力
    private void RefreshFightVisible()
    {
        m_curFightNum = PVP_PublicMethod.GetFightCapital();
        m_valueNum.text = m_curFightNum.ToString();
    }
    //当前战力变化
    private void ChangeFightVisible()
    {
        m_newFightNum = PVP_PublicMethod.GetFightCapital();

        // Nothing happens when the value is unchanged, so the icon stays in its current state.
        if (m_curFightNum != m_newFightNum)
        {
            if (m_curFightNum > m_newFightNum)
            {
                m_fightStatus.GetComponent<Image>().sprite = m_minPic;
                m_fightStatus.SetActive(true);
            }
            else if (m_curFightNum < m_newFightNum)
            {
                m_fightStatus.GetComponent<Image>().sprite = m_addPic;
                m_fightStatus.SetActive(true);
            }

            // A change that arrives mid-animation only moves the target in m_newFightNum; this
            // check keeps a second repeat from starting.
            if (!this.IsInvoking("UpdateFightNum"))
            {
                this.InvokeRepeating("UpdateFightNum",0.01f,0.05f);
            }
        }
        
    }
    //刷新战力
    private void UpdateFightNum()
    {
        if (m_curFightNum != m_newFightNum)
        {
            int step = 0;
            // Each step is smaller than the remaining gap, so the counter never overshoots.
            // Example: going from 0 to 12345 steps by 5000 to 10000, by 500 to 12000, by 50 to
            // 12300, by 5 to 12340, then by 1 to 12345.
            if (Mathf.Abs(m_newFightNum - m_curFightNum) > 10000)
            {
                step = 5000;
            }
            else if (Mathf.Abs(m_newFightNum - m_curFightNum) > 1000)
            {
                step = 500;
            }
            else if (Mathf.Abs(m_newFightNum - m_curFightNum) > 100)
            {
                step = 50;
            }
            else if (Mathf.Abs(m_newFightNum - m_curFightNum) > 10)
            {
                step = 5;
            }
            else
            {
                step = 1;
            }
            if (m_curFightNum < m_newFightNum)
            {
                m_curFightNum += step;
            }
            else
            {
                m_curFightNum -= step;
            }
            m_valueNum.text = m_curFightNum.ToString();
        }
        else
        {
            // Runs on the first tick after the target is reached, which stops the repeat and hides
            // the up or down icon.
            this.CancelInvoke("UpdateFightNum");
            m_fightStatus.SetActive(false);
        }
    }
}
