/*
 * Runs the PvP revive popup, which has a single paid offer. A nine-second real-time countdown ends
 * the battle unless a purchase is pending, the buy button starts an SDK purchase, and the end
 * button closes the popup at once. Its buttons are wired in Awake, and purchase results arrive
 * through the BUYSTATE and SDKPAYHANDLE global events. The revive itself is picked up by polling
 * PopUiManager's m_isReborn flag every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPVPReborn : MonoBehaviour
{
    /// <summary>
    /// Seconds left, counted down from 9 one real second at a time.
    /// </summary>
    int m_duringTime = 9;
    private Text m_rebornTime;
    private float m_exeTime;
    private Button m_buyButton;
    private Button m_closeButton;
    public bool m_isBuyIng;

	void Awake()
	{
	    vp_GlobalEvent.Register(EventName.BUYSTATE, SetBuyState);
	    vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, PayAnswer);

	    m_rebornTime = transform.Find("PanelBg/ImageBg/rebornClock/clockTime").GetComponent<Text>();
	    m_buyButton = transform.Find("PanelBg/ImageBg/ButtonReborn").GetComponent<Button>();
	    m_closeButton = transform.Find("PanelBg/ImageBg/ButtonEnd").GetComponent<Button>();
	    // Listeners are added only in Awake, so each button calls its handler once per click for
	    // the object's lifetime.
	    m_buyButton.onClick.AddListener(Buy);
	    m_closeButton.onClick.AddListener(CloseWindow);
    }

	void OnDestroy()
	{
        vp_GlobalEvent.Unregister(EventName.BUYSTATE, SetBuyState);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, PayAnswer);
    }

    // Use this for initialization  
    void Start()
    {
        m_rebornTime.text = "0 0 : 0 " + m_duringTime.ToString() + " 自动关闭";
        m_exeTime = Time.realtimeSinceStartup;
        BattleUIManager.Instance.HideEventMask(false);
    }
	
    // Update is called once per frame  
    void Update()
    {
        // A finished revive is handled before the countdown, and clearing the flag makes it act
        // once.
        if(PopUiManager.GetInstance().m_isReborn)
        {
            RemoveSelf();
            PopUiManager.GetInstance().m_isReborn = false;
            vp_GlobalEvent.Send(EventName.RESURGENCE);
            vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Resurgence);
            return;
        }

        float curTime = Time.realtimeSinceStartup;

        // Ticks at most once per real second and freezes while m_isBuyIng is set;
        // realtimeSinceStartup keeps counting when timeScale is zero. Nine ticks take the label
        // from 9 to 0 and end the battle.
        if(curTime - 1.0f >= m_exeTime && m_duringTime > 0 && m_isBuyIng == false)
        {
            m_exeTime = curTime;
            m_duringTime--;
            m_rebornTime.text = "0 0 : 0 " + m_duringTime.ToString() + " 自动关闭";
            if (m_duringTime <= 0)
            {
                PlayerDataManager.GetInstance().BattleOver();
                RemoveSelf();
                AfterReborn();
                PlayerDataManager.GetInstance().m_IsGameOver = true;
            }
        }
    }

    /// <summary>
    /// Same routing as ReBornManager.AfterReborn, except that PvE mode sends no board here;
    /// adventure also counts a failure and sends the fail push with the level number.
    /// </summary>
    public void AfterReborn()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            GlobalData.m_totalBattleFaile++;
            PushManager.Instance.PushPoint("failPush",
                              GlobalLevelData.Instance.levelNum.ToString());

            vp_GlobalEvent.Send(EventName.POPFAILBOARD);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent.Send(EventName.ENDLESS_BOARD);
        }
        else if (GlobalLevelData.Instance.IsGolden())
        {
            vp_GlobalEvent.Send(EventName.GOLDEN_BOARD);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {// pvp 离线
            vp_GlobalEvent.Send(EventName.POPFAILBOARD);
        }
    }


    /// <summary>
    /// Reports the close, then ends the battle in the same order as a timeout: BattleOver, remove
    /// the popup, show the result board, mark game over.
    /// </summary>
    private void CloseWindow()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        DataReportManager.instance.DataEyeForClose(BuyManager.EN_KindType.e_PVPReborn,
            (int)BuyManager.EN_IsBuy.E_POP_UP_PVP);

        PlayerDataManager.GetInstance().BattleOver();
        RemoveSelf();
        AfterReborn();
        PlayerDataManager.GetInstance().m_IsGameOver = true;
    }

    private void Buy()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_PVPReborn,
            (int)BuyManager.EN_IsBuy.E_POP_UP_PVP);

        // Only a non-zero SDK switch freezes the countdown during payment.
        if (FunctionSwitch.SDK == 0)
        {
        }
        else
        {
            m_isBuyIng = true;
        }

        PlayerDataManager.GetInstance().m_IsGameOver = false;

        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_PVPReborn,
                                                       SdkDataManager.pos_zhanDou, EN_PAYMENT.SDK);

        // Stays disabled until a success (SetBuyState) or a failed payment (PayAnswer) re-enables
        // it; the end button stays usable meanwhile.
        m_buyButton.enabled = false;
        BattleUIManager.Instance.HideEventMask(true);
    }

    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
    }

    /// <summary>
    /// Runs on BUYSTATE: resumes the countdown, re-enables buying and counts one revive.
    /// </summary>
    public void SetBuyState()
    {
        m_isBuyIng = false;
        m_buyButton.enabled = true;
        GameStatistics.PlayerRebornCount++;
    }

    /// <summary>
    /// 支付的回答: 没付成（取消、失败）时倒计时继续, 购买按钮恢复; 付成由 BUYSTATE 处理, 复活由 m_isReborn 触发.
    /// </summary>
    void PayAnswer(BuyManager.EN_KindType kind, EN_PAYSTATE state)
    {
        // Any non-success state unfreezes the countdown and re-enables the buy button, whatever
        // kind was paid for.
        if (state != EN_PAYSTATE.PAY_SUCCESS)
        {
            m_isBuyIng = false;
            m_buyButton.enabled = true;
        }
    }
}
