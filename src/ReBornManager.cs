/*
 * Runs the revive offer shown when the player falls in battle. A nine-second countdown, driven by
 * real time, closes the popup and ends the battle unless a purchase is under way. Which button is
 * shown depends on a PlayerPrefs value read once in Awake, and the int passed to ClickButton picks
 * cancel, full-price revive or first-time cheap revive. Payment results arrive through two global
 * events, SDKPAYHANDLE on failure and BUYSTATE on success, while the revive itself is picked up by
 * polling PopUiManager's m_isReborn flag every frame. Ending by timeout or by cancel follows one
 * order: BattleOver, remove the popup, send the mode's result board, mark game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReBornManager : MonoBehaviour
{
    /// <summary>
    /// Seconds left on the countdown; it only ever decreases, so re-enabling the same instance does
    /// not restart it.
    /// </summary>
    int m_duringTime = 9;
    private Text m_rebornTime;
    /// <summary>
    /// Real-time stamp of the last countdown tick, first set in Start.
    /// </summary>
    private float m_exeTime;

    private Button m_button;
    private Button m_firstButton;
    private Text m_desText;

    /// <summary>
    /// While true the countdown is frozen; the buy cases set it only when FunctionSwitch.SDK is
    /// non-zero, and SetBuyState or a failed PayAnswer clears it.
    /// </summary>
    public bool m_isBuyIng;
    bool m_first;

	void Awake()
	{
	    // Handlers stay registered for the object's whole life, not just while it is enabled, and
	    // are removed in OnDestroy.
	    vp_GlobalEvent.Register(EventName.BUYSTATE, SetBuyState);
	    vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, PayAnswer);

	    m_rebornTime = transform.Find("PanelBg/ImageBg/rebornClock/clockTime").GetComponent<Text>();
	    m_button = transform.Find("PanelBg/ImageBg/ButtonReborn").GetComponent<Button>();
	    m_firstButton = transform.Find("PanelBg/ImageBg/ButtonFirstReborn").GetComponent<Button>();
        // A stored 0, which is also what an absent key gives, marks the first revive and selects
        // the cheap offer.
        m_first = PlayerPrefs.GetInt("GameFirstReBorn", 0) == 0 ? true : false;
        m_desText = transform.Find("PanelBg/ImageBg/curebag/TextIntro").GetComponent<Text>();
    }

	/// <summary>
	/// Hides both buttons and then shows exactly one, with the matching description, each time the
	/// popup is enabled.
	/// </summary>
	void OnEnable()
	{
        m_button.gameObject.SetActive(false);
        m_firstButton.gameObject.SetActive(false);

        if (m_first)
	    {
            m_desText.text = "0.1元复活一次，额外赠送二个医疗包";
            m_firstButton.gameObject.SetActive(true);
        }
	    else
	    {
            m_desText.text = "2元复活一次，额外赠送二个医疗包";
            m_button.gameObject.SetActive(true);
	    }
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
        // Checked before the countdown, so a finished revive wins over a timeout on the same
        // frame; clearing the flag here makes it act once.
        if(PopUiManager.GetInstance().m_isReborn)
        {
            RemoveSelf();
            PopUiManager.GetInstance().m_isReborn = false;
            vp_GlobalEvent.Send(EventName.RESURGENCE);
            vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Resurgence);
            return;
        }

        float curTime = Time.realtimeSinceStartup;
        // A tick needs at least one real second since the last one, time left, and no purchase
        // pending. Time.realtimeSinceStartup ignores Time.timeScale, so the count runs even while
        // the game is paused. From 9 the label reads 0 0 : 0 9, then 8, down to 0 after nine
        // ticks.
        if(curTime - 1.0f >= m_exeTime && m_duringTime > 0 && m_isBuyIng == false)
        {
            // The stamp moves to the current time rather than forward by one second, so each tick
            // can last slightly longer than a second.
            m_exeTime = curTime;
            m_duringTime--;
            m_rebornTime.text = "0 0 : 0 " + m_duringTime.ToString() + " 自动关闭";
            // The battle ends on this tick, as if the player had cancelled.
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
    /// Picks the result board by mode, tested in this order: adventure also counts a failure and
    /// sends a push with the level number, endless and golden each get their own board, and
    /// asynchronous PvP and PvE get the fail board. Any other mode sends no board.
    /// </summary>
    public void AfterReborn()
    {
        // 冒险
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
        else if(GlobalLevelData.Instance.IsGolden())
        {
            vp_GlobalEvent.Send(EventName.GOLDEN_BOARD);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {// pvp 离线，pve失败
            vp_GlobalEvent.Send(EventName.POPFAILBOARD);
        }
    }

    /// <summary>
    /// Whether buy reborn
    /// </summary>
    /// <param name="isBuy">Is buy.</param>
    public void ClickButton(int isBuy)
    {
        // Values other than 0, 18 and 33 only play the button sound.
        switch (isBuy)
        {
            case 0: // Cancel button
                // isBuy:16 - 弹窗复活
                BuyManager.GetInstance().m_payWay = DataReportManager.EN_PAY_WAY.POPUP_RESURGENCE;
                // The close is reported under the kind that was on screen: the cheap gift for a
                // first revive, the normal revive otherwise.
                if (m_first)
                {
                    DataReportManager.instance.DataEyeForClose(BuyManager.EN_KindType.e_CheapGift,
                        (int)BuyManager.EN_IsBuy.E_POP_UP_BIG_FORM);
                }
                else
                {
                    DataReportManager.instance.DataEyeForClose(BuyManager.EN_KindType.e_ReBornPre,
                        (int)BuyManager.EN_IsBuy.E_POP_UP_BIG_FORM);
                }

                PlayerDataManager.GetInstance().BattleOver();
                // 获取不到奖励了
                RemoveSelf();
                AfterReborn();

                PlayerDataManager.GetInstance().m_IsGameOver = true;
                break;
            case 18: // Buy button
                BuyManager.GetInstance().m_payWay = DataReportManager.EN_PAY_WAY.POPUP_RESURGENCE;
                DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_ReBornPre,
                    (int)BuyManager.EN_IsBuy.E_POP_UP_BIG_FORM);

                // With the SDK switch at 0 the countdown keeps running while the purchase is made.
                if (FunctionSwitch.SDK == 0)
                {
                }
                else
                {
                    m_isBuyIng = true;
                }

                PlayerDataManager.GetInstance().m_IsGameOver = false;

                BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_ReBornPre,
                                                               SdkDataManager.pos_zhanDou, EN_PAYMENT.SDK);

                // Disabling the Button component blocks further clicks until SetBuyState or a
                // failed PayAnswer enables it again.
                m_button.enabled = false;
                BattleUIManager.Instance.HideEventMask(true);
                break;
            // First-revive purchase: the same steps as case 18, but with the cheap kind and its
            // pay way, and it disables the first-time button.
            case 33:
                BuyManager.GetInstance().m_payWay = DataReportManager.EN_PAY_WAY.POP_UP_CHEAPREBORN;
                DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_CheapReborn,
                    (int)BuyManager.EN_IsBuy.E_POP_UP_BIG_FORM);

                if (FunctionSwitch.SDK == 0)
                {
                }
                else
                {
                    m_isBuyIng = true;
                }

                PlayerDataManager.GetInstance().m_IsGameOver = false;

                BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_CheapReborn,
                                                               SdkDataManager.pos_zhanDou, EN_PAYMENT.SDK);

                m_firstButton.enabled = false;
                BattleUIManager.Instance.HideEventMask(true);
                break;
        }

        AudioMusicManager.PlayEffectByID("UI_button");
    }

    /// <summary>
    /// Removes the parent object, the popup root, through PopUiManager.
    /// </summary>
    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
    }

    /// <summary>
    /// Runs on BUYSTATE: unfreezes the countdown, re-enables both buttons and counts one revive;
    /// the revive itself is left to the m_isReborn check in Update.
    /// </summary>
    public void SetBuyState()
    {
        m_isBuyIng = false;
        m_button.enabled = true;
        m_firstButton.enabled = true;
        GameStatistics.PlayerRebornCount++;
    }

    /// <summary>
    /// 支付的回答: 没付成（取消、失败）时倒计时继续, 购买按钮恢复; 付成由 BUYSTATE 处理, 复活由 m_isReborn 触发.
    /// </summary>
    void PayAnswer(BuyManager.EN_KindType kind, EN_PAYSTATE state)
    {
        // Any state except success resumes the countdown and re-enables both buttons; the kind
        // argument is not checked.
        if (state != EN_PAYSTATE.PAY_SUCCESS)
        {
            m_isBuyIng = false;
            m_button.enabled = true;
            m_firstButton.enabled = true;
        }
    }
}
