/*
 * Switches the shop between its money panel and its honor panel through two toggles. Opening the
 * honor panel runs a chain of HTTP callbacks: fetch a UID if none is saved, read the player state,
 * confirm any unsent local order, query package buy counts, and only then show the honor panel. A
 * failed step switches the toggles back to money. Outside the editor and debug builds, the honor
 * shop stays locked until adventure level E_CYCLE5 is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using Network;
using System;
using ProtoBuf;
using pvp;

public class UIShop : MonoBehaviour
{
    private Toggle moneyToggle = null;
    private Toggle honorToggle = null;
    private GameObject moneyLockGo = null;
    private GameObject honorLockGo = null;
    private GameObject MoneyGo = null;
    private GameObject honorGo = null;

    private void Awake()
    {
        moneyToggle = transform.Find("ToggleGroup/MoneyToggle").GetComponent<Toggle>();
        honorToggle = transform.Find("ToggleGroup/HonorToggle").GetComponent<Toggle>();
        moneyLockGo = transform.Find("ToggleGroup/MoneyToggle/LockImage").gameObject;
        honorLockGo = transform.Find("ToggleGroup/HonorToggle/LockImage").gameObject;
        MoneyGo = transform.Find("shopUi").gameObject;
        honorGo = transform.Find("UIHonorShop").gameObject;
    }

    /// <summary>
    /// ShowMoneyStore runs before the listeners are added, so its toggle changes trigger no
    /// handler. OnDisable removes all listeners, so each enable adds exactly one per toggle.
    /// </summary>
    private void OnEnable()
    {
        ShowMoneyStore();

        moneyLockGo.SetActive(false);
        // Editor and debug builds always show the honor toggle unlocked.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Debug.isDebugBuild)
        {
            honorLockGo.SetActive(false);
        }
        else
        {
            honorLockGo.SetActive(!SaveManager.Instance.ModeGroup[(int)EN_MODE_GROUP.E_ADVENTURE].GetlevelIsUnlock((int)EN_LEVEL.E_CYCLE5));
        }
        

        moneyToggle.onValueChanged.AddListener(ShowMoneyStore);
        honorToggle.onValueChanged.AddListener(ShowHonorStore);

        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, OnBackMain);
    }

    void OnDisable()
    {
        moneyToggle.onValueChanged.RemoveAllListeners();
        honorToggle.onValueChanged.RemoveAllListeners();
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, OnBackMain);
    }

    private void OnBackMain()
    {
        MainFunc.back();
    }

    /// <summary>
    /// Public entry that forces the money panel without waiting for a toggle event.
    /// </summary>
    public void ShowMoneyStore()
    {
        moneyToggle.isOn = true;
        honorToggle.isOn = false;
        MoneyGo.SetActive(true);
        honorGo.SetActive(false);
    }

    public void ShowHonorStore()
    {
        ShowHonorStore(true);
    }

    /// <summary>
    /// Toggle callback; the false value sent when the toggle turns off does nothing, so only
    /// turning on changes panels.
    /// </summary>
    private void ShowMoneyStore(bool isOn)
    {
        if(isOn)
        {
            MoneyGo.SetActive(isOn);
            honorGo.SetActive(false);
        }
    }

    /// <summary>
    /// Does not show the honor panel itself; it starts the request chain that ends in
    /// OnGotoHonorShop. On the locked path, turning moneyToggle on raises ShowMoneyStore(true),
    /// which brings the money panel back.
    /// </summary>
    private void ShowHonorStore(bool isOn)
    {
        if (isOn)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Debug.isDebugBuild)
            {
                // A UID of 0 means none has been obtained yet, so one is requested before the
                // player state.
                if (SaveManager.Instance.GetUID() == 0)
                {
                    HonorShopGetUid();
                }
                else
                {
                    GetPlayerInfo();
                }
            }
            else if (SaveManager.Instance.ModeGroup[(int)EN_MODE_GROUP.E_ADVENTURE].GetlevelIsUnlock((int)EN_LEVEL.E_CYCLE5))
            {
                if (SaveManager.Instance.GetUID() == 0)
                {
                    HonorShopGetUid();
                }
                else
                {
                    GetPlayerInfo();
                }
            }
            else
            {
                moneyToggle.isOn = true;
                honorToggle.isOn = false;
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "通关第五章解锁荣誉商店");
            }
        }
    }

    private void HonorShopGetUid()
    {
        uint cmd = (uint)Cmd.E_GET_UID;
        GetUidReq Content = new GetUidReq();
        HttpUtility.Instance.HttpRequest((uint)PCmd.E_PVP, false, true, cmd, Content, OnHonorShopGetUid);
    }

    private void OnHonorShopGetUid(uint cmd, byte[] content)
    {
        GetUidRes Res = PackCodec.Deserialize<GetUidRes>(content);
        if (Res != null && Res.status == 0)
        {
            // The UID is stored under the PlayerPrefs key UID. The statistics upload runs before
            // the player state is read, with GetPlayerInfo as its callback.
            PlayerPrefs.SetInt("UID", Res.uid);
            NetWorkUtil.Log(string.Empty + Res.uid);
            ItemManager.instance.SetItemNum((int)GameRewardType.E_HONOUR, 3);
            ItemManager.instance.SetItemNum(8012, 2);
            NetUtil.Instance.UploadStatistics(GetPlayerInfo);
        }
        else
        {
            moneyToggle.isOn = true;
            honorToggle.isOn = false;
            PopUiManager.GetInstance().ShowNetError(Res == null ? (int)Status.E_INTERNAL : Res.status);
        }
    }
    private void GetPlayerInfo()
    {
        NetUtil.Instance.GetPlayerState(OnGetPlayerInfo);
    }

    /// <summary>
    /// The nickname check comes first: without a net name the nickname popup opens and nothing else
    /// runs. A status that is neither success nor not-registered leaves the toggles unchanged.
    /// </summary>
    private void OnGetPlayerInfo(uint cmd, Byte[] content)
    {
        GetPlayerStateRes Res = PackCodec.Deserialize<GetPlayerStateRes>(content);
        if (Res != null)
        {
            if(string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName);
                moneyToggle.isOn = true;
                honorToggle.isOn = false;
            }
            else if (Res.status == (int)Status.SUCCESS)
            {
                CurrencyManager.Instance.SetHonor(Res.player.honor, 48);
                CanGotoHonorShop();
            }
            else if (Res.status == (int)Status.E_NOT_REGISTER)
            {
                // Not registered yet: the toggles fall back to money while a loading overlay
                // shows. After the TimerUtil delay of 1 the player state is requested again, and
                // this repeats for as long as the server answers not-registered.
                HttpUtility.Instance.ShowLoading();
                TimerUtil.In(1, () =>
                {
                    HttpUtility.Instance.RemoveLoading();
                    GetPlayerInfo();
                });

                moneyToggle.isOn = true;
                honorToggle.isOn = false;
            }
        }
        else
        {
            moneyToggle.isOn = true;
            honorToggle.isOn = false;
            PopUiManager.GetInstance().ShowNetError(Res == null ? (int)Status.E_INTERNAL : Res.status);
        }
    }

    /// <summary>
    /// With no unsent local order, the order confirm is skipped and the buy counts are queried
    /// directly.
    /// </summary>
    private void CanGotoHonorShop()
    {
        uint cmd = (uint)pvp.Cmd.E_RMB_SYN_PACKAGE_CONFIRM;
        RMBSynPackgeReq Content = SaveManager.Instance.GetUnUploadOrder();
        if (Content != null)
        {
            HttpUtility.Instance.HttpRequest((uint)PCmd.E_PVP, false, true, cmd, Content, OnCanGotoHonorShop);
        }
        else
        {
            GotoHonorShop();
        }
    }

    private void OnCanGotoHonorShop(uint cmd, byte[] content)
    {
        RMBSynPackgeRes Res = PackCodec.Deserialize<RMBSynPackgeRes>(content);
        if (Res != null)
        {
            // Success and failure both delete the local order and go on to the honor shop; only
            // success grants the confirmed package's items, looked up by its ID as a kind. A null
            // response keeps the order and stops.
            if (Res.status == (int)Status.SUCCESS)
            {
                BuyManager.KindsInfo tempInfo = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)Res.packge_info.packge_ID);
                BuyManager.GetInstance().AddItem(tempInfo, DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP);

                SaveManager.Instance.DeleteLocalOrder();
                GotoHonorShop();
            }
            else
            {
                SaveManager.Instance.DeleteLocalOrder();
                GotoHonorShop();
            }
        }
        else
        {
            moneyToggle.isOn = true;
            honorToggle.isOn = false;
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "上次订单异常\n\n请联网拉取信息");
        }
    }

    private void GotoHonorShop()
    {
        uint cmd = (uint)pvp.Cmd.E_QUERY_PAYMESSAGE;
        QueryPackgeBuyNumReq Content = new QueryPackgeBuyNumReq();
        Content.packge_id = 0;
        HttpUtility.Instance.HttpRequest((uint)PCmd.E_PVP, false, true, cmd, Content, OnGotoHonorShop);
    }

    private void OnGotoHonorShop(uint cmd, byte[] content)
    {
        QueryPackgeBuyNumRes Res = PackCodec.Deserialize<QueryPackgeBuyNumRes>(content);
        if (Res != null)
        {
            // Only a success status switches the panels. When the chain began with a click,
            // honorToggle is already on, so setting it again raises no change event; turning
            // moneyToggle off only calls ShowMoneyStore(false), which does nothing.
            if (Res.status == (int)Status.SUCCESS)
            {
                DataReportManager.instance.ReportEnter(DataReportManager.EN_ITEMSOURCE.ITEM_MAININTERFACE);
                HonorShopManager.Instance.SetGoodsBuyNum(Res);
                honorToggle.isOn = true;
                moneyToggle.isOn = false;
                MoneyGo.SetActive(false);
                honorGo.SetActive(true);
            }
        }
        else
        {
            moneyToggle.isOn = true;
            honorToggle.isOn = false;
            PopUiManager.GetInstance().ShowNetError(Res == null ? (int)Status.E_INTERNAL : Res.status);
        }
    }
}
