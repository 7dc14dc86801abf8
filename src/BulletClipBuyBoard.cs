/*
 * Runs the in-fight popup that sells a special bullet clip for gold. Start finds its text and
 * image widgets by scene-wide name, fetches PlayerData through the GETPLAYERDATA returning event,
 * fills the widgets from the current weapon's BulletItem and caches its price. A buy click opens
 * the gold gift offer when gold is short. Otherwise it sends BUYSPECIALBULLET and deducts the
 * price. Both paths remove the popup's parent object. The check toggle mirrors
 * PlayerDataManager.IsPopBuyUI.
 */
using UnityEngine;
using UnityEngine.UI;

/*****弹夹购买菜单******/
public class BulletClipBuyBoard : MonoBehaviour
{
    private Text m_tBulletInfo;
    private Text m_tBulletNum;
    private Text m_tBulletPrice;
    private Image m_iCheckImage;
    private Image m_bulletImage;

    private bool m_IsCheckClick;
    /// <summary>
    /// Cached as a float from item_price in BuySpecialBullet, then negated and cast back to int
    /// when gold is deducted. For a price of 50, MoneyChange receives -50.
    /// </summary>
    private float m_price;
    private Color m_Show = new Color(1, 1, 1, 1);
    private Color m_Hide = new Color(1, 1, 1, 0);

    private PlayerData m_PlayerData;

    void Awake()
    {

    }

    void OnDestroy()
    {
    }

    // Use this for initialization
    void Start()
    {
        // GameObject.Find searches the whole scene and returns only active objects, so each widget
        // must be active and uniquely named when Start runs.
        Transform _chcekIma = GameObject.Find("CheckImage").transform;
        m_iCheckImage = _chcekIma.GetComponent<Image>();

        Transform _infoText = GameObject.Find("buySuccessText").transform;
        m_tBulletInfo = _infoText.GetComponent<Text>();

        Transform _numText = GameObject.Find("bulletNumText").transform;
        m_tBulletNum = _numText.GetComponent<Text>();

        Transform _priceText = GameObject.Find("priceText").transform;
        m_tBulletPrice = _priceText.GetComponent<Text>();

        Transform _BulletImage = GameObject.Find("bulletImage").transform;
        m_bulletImage = _BulletImage.GetComponent<Image>();

        m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        BuySpecialBullet(m_PlayerData.WeaponData.BulletItem);

        // Read after the widgets are found so UpDateUI can colour the check image straight away.
        m_IsCheckClick = PlayerDataManager.GetInstance().IsPopBuyUI;

        UpDateUI();
    }

    private void BuySpecialBullet(SpecialBulletItem _bulletItem)
    {
        m_tBulletInfo.text = _bulletItem.item_word.ToString();
        m_tBulletNum.text = _bulletItem.item_number.ToString();
        m_tBulletPrice.text = _bulletItem.item_price.ToString();
        m_bulletImage.sprite = IconManager.Instance.GetSpriteByImgName(_bulletItem.items_pic);
        m_price = (float)_bulletItem.item_price;
    }

    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(this.transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void BuyBulletClipClick()
    {
        // Affordability is checked against item_price in the player data rather than the cached
        // m_price, and gold equal to the price is enough.
        if (PlayerDataManager.GetInstance().GoldMoney < m_PlayerData.WeaponData.BulletItem.item_price)
        {
            // Marks the shortage and the report source before the gold gift offer opens, then
            // closes this popup.
            PresentModel.m_isDeficiency = true;
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT;
            PopUiManager.GetInstance().ShowGoldGift();
            RemoveSelf();
        }
        else
        {
            // The bullet event goes out before the gold is taken off.
            vp_GlobalEvent.Send(EventName.BUYSPECIALBULLET);
            PlayerDataManager.GetInstance().MoneyChange((int)-m_price);
            PopUiManager.GetInstance().RemovePopUI(this.transform.parent.gameObject);
            AudioMusicManager.PlayEffectByID("UI_button");
        }
    }

    //买按钮
    public void OnClick()
    {
        BuyBulletClipClick();
    }

    //check按钮
    public void OnCheckClick()
    {
        m_IsCheckClick = !m_IsCheckClick;
        // The preference is stored before the null check, so a click that comes before Start still
        // saves it but skips the redraw.
        PlayerDataManager.GetInstance().IsPopBuyUI = m_IsCheckClick;
        if (m_iCheckImage == null ) return;
        UpDateUI();
    }

    void UpDateUI()
    {
        // A ticked state makes the check image fully transparent (alpha 0), and an unticked state
        // makes it opaque.
        if (m_IsCheckClick)
        {
            m_iCheckImage.color = m_Hide;
        }
        else
        {
            m_iCheckImage.color = m_Show;
        }
    }
}
