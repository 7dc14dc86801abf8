/*
 * Drives the shop's bottom tab bar: it shows one of six boards under bottmBg and tells
 * GoodScollManager which goods list to display. Tabs change through the SCOLLCLICK and
 * LOCATIONGOODS global events, which are registered in Awake and dropped in OnDestroy, and through
 * OnEnable, which opens tab 1 when the rebate list is non-empty and tab 4 otherwise. Guide steps
 * are timed through Update. Enabling starts the bar animation, and the guide's enter-shop event
 * fires once it stops. The weapon tab shields touch and, 0.8 seconds later, sets m_canBuyAWP so
 * the next Update sends the weapon-shop guide event.
 */
using UnityEngine;

public class BottomBoard : MonoBehaviour
{
    private GameObject m_scoll;
    private GoodScollManager m_scollMgr;
    private GameObject board5;
    private GameObject icon5;

    public static bool m_isTouch = true;
    Animation m_ani;
    /// <summary>
    /// Set by OnEnable and cleared by Update once the bar animation stops playing, so the
    /// enter-shop guide step fires once per enable.
    /// </summary>
    bool m_isStartAni;

    bool m_canBuyAWP;

    GameObject m_lock;

    // Use this for initialization
    void Awake()
    {
        /**取得当前商城滚动条信息**/
        m_ani = transform.FindChild("bottmBg").GetComponent<Animation>();
        m_scoll = transform.Find("allScoll").gameObject;
        m_scollMgr = m_scoll.GetComponent<GoodScollManager>();

        board5 = transform.Find("bottmBg/Board5").gameObject;
        icon5 = transform.Find("bottmBg/Icon5").gameObject;

        // Both handlers are removed in OnDestroy so the global events do not keep calling into a
        // destroyed component.
        vp_GlobalEvent<int>.Register(EventName.SCOLLCLICK, ClickIcon);

        vp_GlobalEvent<int, BuyManager.EN_KindType>.Register(EventName.LOCATIONGOODS, OnLocationGoods);
    }

    private void OnLocationGoods(int type, BuyManager.EN_KindType kindID)
    {
        ShowCurrentScoll(type);
        // Tab ids start at 1 but Center takes a zero-based index, so type 3 shows Board3 and
        // centres index 2.
        m_scollMgr.Center(type - 1, kindID);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (m_isStartAni && !m_ani.isPlaying)
        {
            m_isStartAni = false;
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "ShopUI");
            GuideSystem.NoShieldTouch();
        }
        // m_canBuyAWP is cleared here, so once CanBuy has run, guideBuy and NoShieldTouch run
        // on the next frame only.
        if (m_canBuyAWP)
        {
            m_canBuyAWP = false;
            guideBuy();
            GuideSystem.NoShieldTouch();
        }
    }

    void OnEnable()
    {
        m_isStartAni = true;
        // Board5 and Icon5 follow the SDK manager's isShowCheap flag, read again on every enable.
        board5.SetActive(SdkManager.GetInstance().isShowCheap);
        icon5.SetActive(SdkManager.GetInstance().isShowCheap);

        if (UDActMgr.Instance.m_openRebateList.Count > 0)
        {
            DataReportManager.instance.RecordFightButton("商店钻石");
            ShowCurrentScoll(1);
        }
        else
        {
            DataReportManager.instance.RecordFightButton("商店礼包");
            ShowCurrentScoll(4);
        }
    }

    public void ShowCurrentScoll(int iconId)
    {
        // Walks ids 1 to 6 and activates only the board whose number equals iconId, so an id
        // outside that range hides all six. For id 1 the first-diamond-purchase popup also opens
        // when SaveManager says it is due.
        for (int i = 1; i < 7; ++i)
        {
            if (i == iconId)
            {
                transform.Find("bottmBg/Board" + i).gameObject.SetActive(true);
                if (iconId == 1)
                {
                    if (SaveManager.Instance.CheckFirstBuyDiamond())
                    {
                        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FirstBuyDiamond, true);
                    }
                }
            }
            else
            {
                transform.Find("bottmBg/Board" + i).gameObject.SetActive(false);
            }
        }

        // The id is cast straight to EN_GoodType, so tab numbers must match that enum's values.
        m_scollMgr.ShowCurrentScoll((GameDefine.EN_GoodType)iconId);

        if (iconId == (int)GameDefine.EN_GoodType.GoodWeapen)
        {
            //新手引导引
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 31);
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Icon3");
            // Touch stays shielded until Update sees m_canBuyAWP and calls NoShieldTouch, at least
            // 0.8 seconds later.
            GuideSystem.ShieldTouch();
            TimerUtil.In(0.8f, CanBuy);
        }
    }

    void CanBuy()
    {
        m_canBuyAWP = true;
    }

    void guideBuy()
    {
        //首先执行整个商城的滑动引导
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "ShopWpnUI");

    }

    public void ClickIcon(int iconId)
    {
        // While guide start type 36 or 37 is active, a shield panel is shown for 1.0 second before
        // the tab switches.
        if (GuideManager.Instance().getCurrStartType() == 36 || GuideManager.Instance().getCurrStartType() == 37)
        {
            GameObject.Find("Code").GetComponent<MainSceneControl>().ShowShieldPanel(1.0f);
        }

        AudioMusicManager.PlayEffectByID("UI_button");

        // Only the four listed good types are reported, but any id still reaches ShowCurrentScoll.
        switch (iconId)
        {
            case (int)GameDefine.EN_GoodType.GoodDiamond:
                DataReportManager.instance.RecordFightButton("商店钻石");
                break;
            case (int)GameDefine.EN_GoodType.GoodGold:
                DataReportManager.instance.RecordFightButton("商店金币");
                break;
            case (int)GameDefine.EN_GoodType.GoodWeapen:
                DataReportManager.instance.RecordFightButton("商店枪械");
                break;
            case (int)GameDefine.EN_GoodType.GoodPresent:
                DataReportManager.instance.RecordFightButton("商店礼包");
                break;
        }
        
        ShowCurrentScoll(iconId);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SCOLLCLICK, ClickIcon);

        vp_GlobalEvent<int, BuyManager.EN_KindType>.Unregister(EventName.LOCATIONGOODS, OnLocationGoods);
    }

    
}
