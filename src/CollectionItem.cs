/*
 * Runs one reward slot of the collect activity, showing its state and trading collect items for
 * its rewards. GetData, called by CollectionActivity, fills the texts, chooses the locked,
 * exchanged or button state, and works out the item count left after paying. Exchange sends the
 * request. OnExchange grants the rewards, stores that leftover count, marks the level as exchanged
 * in PlayerPrefs and asks for fresh activity info. OnGetCollectionConfig stores that info in
 * CollectionManager and broadcasts it so the panel refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using pvp;
using System.Collections.Generic;

public class CollectionItem : MonoBehaviour
{
    // 组件
    private Text m_infoText;            // 奖励信息文字
    private Text m_restNumText;         // 剩余数量文字
    private Text m_numText;             // 数量文字
    private Text m_noticeText;          // 提示文字
    private Image m_itemImage;          // 物品图片
    private Button m_exchangeButton;    // 兑换按钮
    private GameObject m_exchanged;     // 以兑换
    private GameObject m_lock;          // 上锁

    // 数据
    private ObscuredInt m_restItemNum = 0;      // 兑换后剩余道具数
    private List<GoodsInfo> m_goodsList;        // 物品奖励列表
    /// <summary>
    /// The reward level of this slot; it forms the PlayerPrefs key CollectReward plus level and is
    /// sent in the exchange request.
    /// </summary>
    private ObscuredInt m_rewardLevel;

    void Awake()
    {
        m_infoText = transform.Find("InfoText").GetComponent<Text>();
        m_restNumText = transform.Find("RestNumText").GetComponent<Text>();
        m_numText = transform.Find("NumText").GetComponent<Text>();
        m_noticeText = transform.Find("Notice").GetComponent<Text>();
        m_itemImage = transform.Find("ItemImage").GetComponent<Image>();
        m_exchangeButton = transform.Find("ExchangeButton").GetComponent<Button>();
        m_exchanged = transform.Find("Exchanged").gameObject;
        m_lock = transform.Find("Lock").gameObject;
        m_goodsList = new List<GoodsInfo>();
    }
    void OnEnable()
    {
        m_exchangeButton.onClick.AddListener(Exchange);
    }
    void OnDisable()
    {
        m_exchangeButton.onClick.RemoveAllListeners();
    }

    public void GetData(CollectRewardInfo _data)
    {
        m_rewardLevel = _data.reward_level;
        m_restNumText.text = "奖品剩余数量：" + _data.surplus_award_people;
        m_infoText.text = _data.reward_descripe;
        m_numText.text = _data.reward_descripe2.Replace('&', '\n');
        m_noticeText.text = _data.unlocal_descripe;
        m_itemImage.sprite = IconManager.Instance.GetSpriteByImgName(_data.pic_id);
        m_itemImage.SetNativeSize();

        if (!_data.is_unlocked)
        {
            m_lock.SetActive(true);
        }
        else
        {
            // A slot counts as exchanged when its CollectReward key is 1, or when the exchanged
            // marker is already showing from an earlier refresh or exchange.
            if (PlayerPrefs.GetInt("CollectReward" + m_rewardLevel) == 1 || m_exchanged.activeInHierarchy)
            {
                m_exchanged.SetActive(true);
            }
            else
            {
                m_exchangeButton.gameObject.SetActive(true);
                // The button is enabled only when prizes are left and enough items are held. For
                // example, holding 12 against a cost of 10 enables it and sets m_restItemNum to 2,
                // while holding 9 disables it and leaves m_restItemNum unchanged.
                if (_data.surplus_award_people > 0 && ItemManager.instance.getItemNumById(SaveManager.Instance.GetCollectDropID()) >= _data.consume_collect_num)
                {
                    m_exchangeButton.interactable = true;
                    m_restItemNum = ItemManager.instance.getItemNumById(SaveManager.Instance.GetCollectDropID()) - _data.consume_collect_num;
                }
                else
                {
                    m_exchangeButton.interactable = false;
                }
            }
        }
        // The list is cleared first so repeated refreshes don't pile up rewards; OnExchange grants
        // rewards from this copy.
        m_goodsList.Clear();
        for (int i = 0; i < _data.rewards.Count; i++)
        {
            m_goodsList.Add(_data.rewards[i]);
        }
    }

    private void Exchange()
    {
        DataReportManager.instance.RecordButton(m_infoText.text + "点击兑换");
        uint cmd = 100048u;

        CollectExchangeReq req = new CollectExchangeReq();
        req.machine_code = FunctionSwitch.UID;
        req.cur_collect_num = ItemManager.instance.getItemNumById(SaveManager.Instance.GetCollectDropID());
        req.reward_level = m_rewardLevel;
        req.diamond_num = (int)PlayerDataManager.GetInstance().Diamonds;
        req.active_id = SaveManager.Instance.GetCollectActID();

        HttpUtility.Instance.HttpRequest(3,
            false,
            true,
            cmd,
            req,
            OnExchange);
    }
    private void OnExchange(uint _cmd, byte[] _content)
    {
        CollectExchangeRes res = Network.PackCodec.Deserialize<pvp.CollectExchangeRes>(_content);
        if (res != null)
        {
            if (res.status == 0)
            {
                bool isShowDialog = false;
                // isShowDialog ends with whatever the last reward in the list set it to. Rewards
                // of types 1 then 9 end false and show no success dialog; types 9 then 1 end true.
                for (int i = 0; i < m_goodsList.Count; i++)
                {
                    // Type 9 rewards are not added to the inventory; instead, the phone board
                    // popup opens and the reward level is sent on PHONE_UPLOAD_COLLECTION.
                    if (m_goodsList[i].type == 9)
                    {
                        //优惠卡代码
                        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PhoneBoard, true);
                        vp_GlobalEvent<int>.Send(EventName.PHONE_UPLOAD_COLLECTION, m_rewardLevel);
                        isShowDialog = false;
                    }
                    else
                    {
                        // Any other type becomes an ObjectInfo with the same id, type and num, and
                        // is added through AddObjectManager.
                        GameDefine.ObjectInfo item = new GameDefine.ObjectInfo();
                        item.objectId = m_goodsList[i].id;
                        item.objectType = (GameDefine.EN_ObjectType)m_goodsList[i].type;
                        item.objectNum = m_goodsList[i].num;
                        AddObjectManager.Instance.AddObjectByObjectInfo(item, 66);
                        isShowDialog = true;
                    }
                }

                if (isShowDialog)
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "兑换成功！", false, 0);
                }

                // This sets the count rather than subtracting from it: the held count becomes the
                // m_restItemNum figure worked out in GetData.
                ItemManager.instance.SetItemNum(
                    SaveManager.Instance.GetCollectDropID(),
                    m_restItemNum);

                // Marking the level here makes later GetData calls show it as exchanged;
                // CollectionManager.NewActJudge resets levels 1 to 5 to 0 when a new activity ID
                // arrives.
                PlayerPrefs.SetInt("CollectReward" + m_rewardLevel, 1);
                m_exchangeButton.gameObject.SetActive(false);
                m_exchanged.SetActive(true);
                NetUtil.Instance.GetActivityState(OnGetCollectionConfig, 1, 2, true);
            }
            else if (res.status == 9)
            {
                // Statuses 9 and 10 also re-fetch the activity state so the panel shows the
                // server's current figures; any other status, and a null reply, only show a
                // message.
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "兑换失败\n\n本期奖励已兑完", false, 0);
                NetUtil.Instance.GetActivityState(OnGetCollectionConfig, 1, 2, true);
            }
            else if (res.status == 10)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "数据异常，无法参与活动", false, 0);
                NetUtil.Instance.GetActivityState(OnGetCollectionConfig, 1, 2, true);
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "网络异常", false, 0);
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "网络异常", false, 0);
        }
    }
    private void OnGetCollectionConfig(uint _cmd, byte[] _content)
    {
        pvp.GetActiveInfoRes res = Network.PackCodec.Deserialize<pvp.GetActiveInfoRes>(_content);
        // Only a non-null reply with status 0 updates anything; the stored info and the
        // REFRESH_COLLECTION_ACT event drive CollectionActivity.RefreshData.
        if (res != null && res.status == 0)
        {
            CollectionManager.Instance.CollectActivityInfo = res.collect_info;
            vp_GlobalEvent<pvp.CollectActiveInfo>.Send(EventName.REFRESH_COLLECTION_ACT, res.collect_info);
        }       
    }
}
