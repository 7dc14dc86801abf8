/*
 * Runs a promotion panel for gun 1308. The buy button shows until that gun is owned. The draw
 * button then shows until SaveManager records the draw. Global event handlers are registered in
 * Awake and removed in OnDestroy, and closing destroys the parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class XuanwuBoard : MonoBehaviour 
{
    Button m_CloseButton;
    Button m_DrawButton;
    Button m_BuyButton;
    void Awake()
    {
        m_CloseButton = transform.Find("CloseButton").GetComponent<Button>();
        m_DrawButton = transform.Find("DrawButton").GetComponent<Button>();
        m_BuyButton = transform.Find("BuyButton").GetComponent<Button>();
        m_CloseButton.onClick.AddListener(ResponseCloseButton);
        m_DrawButton.onClick.AddListener(ResponseDrawButton);
        m_BuyButton.onClick.AddListener(ResponseBuyButton);
        // A successful pay for this gift re-evaluates the buttons, and CLOSE_XUANWU closes the
        // panel from elsewhere.
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);
        vp_GlobalEvent.Register(EventName.CLOSE_XUANWU, ResponseCloseButton);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
        vp_GlobalEvent.Unregister(EventName.CLOSE_XUANWU, ResponseCloseButton);
        m_CloseButton.onClick.RemoveAllListeners();
        m_DrawButton.onClick.RemoveAllListeners();
        m_BuyButton.onClick.RemoveAllListeners();
    }

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        // Runs on enable and after a successful pay. Once the gun is owned and the draw is
        // recorded, both buttons are hidden.
        m_BuyButton.gameObject.SetActive(GunDataManager.Instance.GetSameGun(1308) < 1);
        m_DrawButton.gameObject.SetActive(GunDataManager.Instance.GetSameGun(1308) >= 1 && !SaveManager.Instance.IsXuanWuDrew());
    }

    private void ResponseCloseButton()
    {
        // Destroys the parent, so the board must sit under its own container. OnDestroy then
        // removes the handlers.
        GameObject.Destroy(this.transform.parent.gameObject);
    }

    private void ResponseDrawButton()
    {
        DataReportManager.instance.RecordButton("新枪抢购抽奖活动购买按钮");
        // Opens the phone board popup, then broadcasts PHONE_UPLOAD_XUANWU.
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PhoneBoard, true);
        vp_GlobalEvent.Send(EventName.PHONE_UPLOAD_XUANWU);
    }

    private void ResponseBuyButton()
    {
        DataReportManager.instance.RecordButton("新枪抢购抽奖活动参与抽奖按钮");
        // Starts an SDK payment for the XuanWu gift; completion arrives through OnPayCallBack.
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_XuanWuGift, "10", EN_PAYMENT.SDK);
    }

    private void OnPayCallBack(BuyManager.EN_KindType kindID, EN_PAYSTATE state)
    {
        // Payment results for other products, and failed payments, are ignored.
        if (kindID == BuyManager.EN_KindType.e_XuanWuGift && state == EN_PAYSTATE.PAY_SUCCESS)
        {
            Refresh();
        }
    }
}
