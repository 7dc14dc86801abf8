/*
 * Bridges the game to the Android channel SDK through a lazily created singleton. Outside the
 * editor, its constructor takes the current Unity activity and reads the channel flags through the
 * activity's request method. Other methods either query the activity by key or invoke one of its
 * methods, and both do nothing when no activity is held. Payments go to PaySdk, whose callback
 * maps the result code to a pay state, hands it to BuyManager and then broadcasts it.
 */
using SimpleJSON;
using UnityEngine;

/// <summary>
/// 渠道 SDK 接口：开关（360/登录/更多游戏/超值礼包按钮、隐藏的计费点、弹框样式）在启动时从设备桥
/// （当前 Activity 的 request）读取；登录、更多游戏、加载页、作弊检测走设备桥；人民币支付交给支付 SDK，
/// 结果交 BuyManager 处理后以 EventName.SDKPAYHANDLE 广播。
/// </summary>
public class SdkManager
{
    /// <summary>渠道 SDK 类型（设备返回 getsdktype）</summary>
    public enum EN_SdkType
    {
        e_normal = 0,
        e_egame = 1,    //爱游戏：标题不放特效
        e_360 = 2,
    }

    private static SdkManager m_instance;
    public static SdkManager GetInstance()
    {
        // The first call runs the constructor, so the channel flags are read from the device once
        // for the whole session.
        if (m_instance == null)
        {
            m_instance = new SdkManager();
        }
        return m_instance;
    }

    public EN_SdkType m_type = EN_SdkType.e_normal;
    public bool isShow360;
    public bool isShowLogin;
    public bool isShowMore;
    public bool isShowCheap;
    /// <summary>渠道要隐藏的计费点，"id|id"（PushManager.GetClosePointConfig）</summary>
    public string hidePoint = string.Empty;
    /// <summary>计费弹框样式（PushManager.GetShowType）</summary>
    public int showType;

    /// <summary>设备桥：当前 Activity（编辑器里没有）</summary>
    AndroidJavaObject m_activity;

    private SdkManager()
    {
        // In the editor m_activity stays null, so every Request returns an empty string, every
        // Call is skipped, and the flags keep their default values.
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        int type;
        // A missing or non-numeric answer parses to 0, which gives e_normal; a number outside the
        // enum is still cast unchanged.
        int.TryParse(Request("getsdktype"), out type);
        m_type = (EN_SdkType)type;
        // A flag is true only for the exact string "1"; an empty string or any other value means
        // false.
        isShow360 = Request("isshow360") == "1";
        isShowLogin = Request("isshowlogin") == "1";
        isShowMore = Request("isshowmore") == "1";
        isShowCheap = Request("isshowcheap") == "1";
        hidePoint = Request("gethidepoint");
        int.TryParse(Request("getshowtype"), out showType);
    }

    /// <summary>向设备要短信支付限额（JSON：count 次数、sum 金额）交给 NewPayManager；渠道没有下发时限额保持默认</summary>
    public void GetNewPayConfig()
    {
        string config = Request("getnewpayconfig");
        if (!string.IsNullOrEmpty(config))
        {
            NewPayManager.Instance.GetNewPayConfig(JSON.Parse(config));
        }
    }

    string Request(string key)
    {
        return m_activity == null ? string.Empty : m_activity.Call<string>("request", key);
    }

    void Call(string method, params object[] args)
    {
        if (m_activity != null)
        {
            // The args array is passed on as the Java method's parameters, and with no arguments
            // the method is called without any.
            m_activity.Call(method, args);
        }
    }

    /// <summary>游戏启动完成，通知 SDK（闪屏、初始化）</summary>
    public void sdkLoading()
    {
        Call("sdkLoading");
    }

    public void sdkLogin()
    {
        Call("sdkLogin");
    }

    public void MoreGame()
    {
        Call("moreGame");
    }

    public void openGameLoading()
    {
        Call("openGameLoading");
    }

    public void closeGameLoading()
    {
        Call("closeGameLoading");
    }

    /// <summary>进入关卡时把关卡号交给 SDK</summary>
    public void sdkData()
    {
        Call("sdkData", GlobalLevelData.Instance.levelNum.ToString());
    }

    /// <summary>胜利时问设备有没有连点器，有则上报</summary>
    public void InterfaceChecking()
    {
        if (Request("checkautoclick") == "1")
        {
            DataReportManager.instance.InterfaceChecking();
        }
    }

    /// <summary>向支付 SDK 下单；回答到来时（之后的某一帧）交 BuyManager 处理并广播 SDKPAYHANDLE，成功再发 BUYSTATE</summary>
    public void Pay(BuyManager.EN_KindType kindId, string buyId, string posId, float price, EN_PAYMENT payment)
    {
        string method;
        switch (payment)
        {
            case EN_PAYMENT.Alipay:
                method = "alipay";
                break;
            case EN_PAYMENT.Wechat:
                method = "wechat";
                break;
            default:
                method = "sms";
                break;
        }
        // The price is sent as its ToString text, and only the result argument of the callback is
        // used to decide the state.
        PaySdk.Pay(buyId, price.ToString(), method, posId, (code, result) => OnPayResult(kindId, result));
    }

    void OnPayResult(BuyManager.EN_KindType kindId, int result)
    {
        EN_PAYSTATE state;
        // RESULT_SUCCESS and RESULT_CANCEL map directly; every other result, including unknown
        // codes, counts as a failure.
        switch (result)
        {
            case PaySdk.RESULT_SUCCESS:
                state = EN_PAYSTATE.PAY_SUCCESS;
                break;
            case PaySdk.RESULT_CANCEL:
                state = EN_PAYSTATE.PAY_CANCEL;
                break;
            default:
                state = EN_PAYSTATE.PAY_FAIL;
                break;
        }
        // BuyManager handles the outcome before SDKPAYHANDLE is broadcast, and BUYSTATE is sent
        // only after a success.
        BuyManager.GetInstance().PayResult(kindId, state);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Send(EventName.SDKPAYHANDLE, kindId, state);
        if (state == EN_PAYSTATE.PAY_SUCCESS)
        {
            vp_GlobalEvent.Send(EventName.BUYSTATE);
        }
    }
}
