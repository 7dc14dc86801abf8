/*
 * Runs a popup that sells one item for diamonds. Awake registers a CreateBuyTips target event on
 * this object that copies in an ItemData. Start's initData then sets the id to 901, reads image,
 * description, count, name, price and type from the items and item_use tables, and draws the
 * widgets. A buy click with too few diamonds opens the diamond gift offer with SuccessBuy as its
 * callback. Otherwise it sends BUYITEMS, grants the item, and deducts and reports the diamonds.
 * Either way the popup's parent object is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/*****道具购买提示******/
public class BuyItemTips : MonoBehaviour
{
    private Text m_tDescribe;
    private Text m_tNum;
    private Text m_tPrice;
    private Image m_iCheckImage;
    private Image m_iImage;

    private bool m_IsCheckClick;

    private Callback m_CallBack;
    private ArgCallback m_ArgCallBack;

    public delegate void Callback();
    public delegate void ArgCallback(object args);

    private ItemData m_item;
    
    /// <summary>
    /// A value type, so assigning it to m_item copies every field.
    /// </summary>
    public struct ItemData
    {
        public int m_ID;
        public int m_Type;
        public int m_Qulity;
        public int m_Num;
        public string m_Name;
        public string m_Des;
        public int m_PriceType;
        public int m_Price;
        public string m_Image;

    }

    void Awake()
    {
        // Registered against this GameObject only, so a sender must target this popup instance;
        // OnDestroy removes it.
        vp_TargetEvent<ItemData>.Register(this.gameObject, "CreateBuyTips", CreateBuyTips);
    }

    void OnDestroy()
    {
        vp_TargetEvent<ItemData>.Unregister(this.gameObject, "CreateBuyTips", CreateBuyTips);
    }

    void CreateBuyTips(ItemData _item)
    {
        m_item = _item;
    }

    // Use this for initialization
    void Start()
    {
        // Widgets are found by scene-wide name and must exist before initData draws them at the
        // end of Start.
        Transform _infoText = GameObject.Find("buyDescribeText").transform;
        m_tDescribe = _infoText.GetComponent<Text>();

        Transform _numText = GameObject.Find("NumText").transform;
        m_tNum = _numText.GetComponent<Text>();

        Transform _priceText = GameObject.Find("priceText").transform;
        m_tPrice = _priceText.GetComponent<Text>();

        Transform _BulletImage = GameObject.Find("itemImage").transform;
        m_iImage = _BulletImage.GetComponent<Image>();

        m_IsCheckClick = PlayerDataManager.GetInstance().IsPopBuyUI;

        initData();
    }

    void initData()
    {
        // The id is set here whatever CreateBuyTips supplied, and every table lookup below keys on
        // its string form.
        m_item.m_ID = 901;
        m_item.m_Image = items.Instance().getById(m_item.m_ID.ToString(), "items_pic");
        m_item.m_Des = item_use.Instance().getById(m_item.m_ID.ToString(), "item_describe");
        m_item.m_Num = item_use.Instance().getIntById(m_item.m_ID.ToString(), "item_nub");
        m_item.m_Name = item_use.Instance().getById(m_item.m_ID.ToString(), "item_name");
        m_item.m_Price = item_use.Instance().getIntById(m_item.m_ID.ToString(), "item_price");
        m_item.m_Type = item_use.Instance().getIntById(m_item.m_ID.ToString(), "item_type");

        UpDateUI();
    }

    //买按钮
    public void OnClick()
    {
        BuyClick();
    }

    void BuyClick()
    {
        {
            // Diamonds equal to the price are enough; only a strict shortfall opens the gift
            // offer.
            if (PlayerDataManager.GetInstance().Diamonds < m_item.m_Price)
            {
                //钻石不足
                List<GameDefine.ObjectInfo> _objs = new List<GameDefine.ObjectInfo>();
                GameDefine.ObjectInfo _obj = new GameDefine.ObjectInfo();
                _obj.objectType = GameDefine.EN_ObjectType.ObjectItem;
                _obj.objectId = m_item.m_ID;
                _obj.objectNum = m_item.m_Num;
                _objs.Add(_obj);

                BuyManager.KindsInfo _info = new BuyManager.KindsInfo();
                _info.goodUnit = GameDefine.EN_UnitType.UnitDiamond;
                _info.goodPrice = m_item.m_Price;
                _info.objList = _objs;
                _info.kindId = BuyManager.EN_KindType.e_AvarBomb;
                PresentModel.m_isDeficiency = true;

                PopUiManager.GetInstance().ShowDiamondGift(ref _info, DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT, SuccessBuy);
                RemoveSelf();
            }
            else
            {
                // On the direct path BUYITEMS is sent first. The item is then added with argument
                // 16, and the price is deducted.
                SuccessBuy();
                GameDefine.ObjectInfo _obj = new GameDefine.ObjectInfo();
                _obj.objectType = GameDefine.EN_ObjectType.ObjectItem;
                _obj.objectId = m_item.m_ID;
                _obj.objectNum = m_item.m_Num;

                AddObjectManager.Instance.AddObjectByObjectInfo(_obj, 16);
                PlayerDataManager.GetInstance().DiamondsChange((int)-m_item.m_Price);
                // The balance is read after DiamondsChange, so the report carries the
                // post-purchase total.
                DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_AvarBomb, (int)m_item.m_Price, (int)PlayerDataManager.GetInstance().Diamonds);
                RemoveSelf();
            }
        }
        
    }

    private void SuccessBuy()
    {
        vp_GlobalEvent.Send(EventName.BUYITEMS);
    }

    //check按钮
    public void OnCheckClick()
    {
        m_IsCheckClick = !m_IsCheckClick;
        // The toggle is saved to PlayerDataManager even when no check image is bound, in which
        // case the redraw is skipped.
        PlayerDataManager.GetInstance().IsPopBuyUI = m_IsCheckClick;
        if (m_iCheckImage == null) return;
        UpDateUI();
    }

    void UpDateUI()
    {
        // Redraws from m_item, so m_Des must be non-null here or ToString throws.
        m_tDescribe.text = m_item.m_Des.ToString();
        m_tNum.text = m_item.m_Num.ToString();
        m_tPrice.text = m_item.m_Price.ToString();
        m_iImage.sprite = IconManager.Instance.GetSpriteByImgName(m_item.m_Image);
    }

    public void RemoveSelf()
    {
        // PopUiManager removes the parent object, so this component must sit directly under the
        // popup's root.
        PopUiManager.GetInstance().RemovePopUI(this.transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
