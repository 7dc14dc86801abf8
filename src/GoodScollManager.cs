/*
 * Builds a six-tab shop grid from the shop table and keeps each tab's items ordered. Awake sorts
 * table rows into six lists by their type column, skipping rows that PushManager marks closed. It
 * then creates one item view per row under that tab's grid and adds three waiting placeholders to
 * the sixth grid. Refresh runs on enable and on every player-data change event. It moves owned
 * items and unowned no-sell weapons to the end of each tab, then rebinds the existing views in the
 * new order. CenterGood scrolls a tab's grid horizontally to one item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GoodScollManager : MonoBehaviour
{
    public GameObject m_goodPrefab;
    public GameObject m_waitSellPrefab;

    /// <summary>
    /// Per-tab arrays of length six, where index i is the child named scoll with number i+1;
    /// m_goods[i][j] shows m_infos[i][j], matched by position.
    /// </summary>
    private List<GoodModel>[] m_goods;
    private List<UGoodData>[] m_infos;
    private List<int>[] m_goodTypes;
    private List<GridLayoutGroup> m_contents = null;
    /// <summary>
    /// Only the third tab's ScrollRect is added, in Awake.
    /// </summary>
    private List<ScrollRect> m_rects = null;
    Animation m_ani;

    void Update()
    {
    }

    void Awake()
    {
        m_ani = transform.GetComponent<Animation>();
        m_contents = new List<GridLayoutGroup>();
        m_goodTypes = new List<int>[6];
        m_goods = new List<GoodModel>[6];
        m_infos = new List<UGoodData>[6];
        m_rects = new List<ScrollRect>();
        for (int i = 0; i < 6; i++)
        {
            // Each tab's grid is looked up at scoll1/content through scoll6/content; if a child is
            // missing, this line throws.
            m_contents.Add(transform.Find(string.Format("{0}{1}{2}", "scoll", i + 1, "/content")).GetComponent<GridLayoutGroup>());
            if (i == 2)
            {
                m_rects.Add(transform.Find("scoll" + (i + 1)).GetComponent<ScrollRect>());
            }
            m_goodTypes[i] = new List<int>();
        }
        for (int i = 0; i < shop.Instance().num(); i++)
        {

            int type = shop.Instance().getInt(i, "type");
            int index = shop.Instance().getInt(i, "ID");
            int goodKindId = shop.Instance().getInt(i, "goods_ID");
            if (PushManager.Instance.IsNeedClose(goodKindId))
            {
                continue;
            }
            // The table's type column is 1-based, so type 1 goes to list 0; a type outside 1 to 6
            // would be out of range here.
            m_goodTypes[type - 1].Add(index);
        }
        for (int m = 0; m < m_goodTypes.Length; m++)
        {
            m_goods[m] = new List<GoodModel>();
            m_infos[m] = new List<UGoodData>();
            for (int n = 0; n < m_goodTypes[m].Count; n++)
            {
                UGoodData uGoodData = new UGoodData();
                // The first sort key is the row's order within its tab, so the third row of a tab
                // starts with sortID 2.
                uGoodData.sortID = n;
                uGoodData.data = getGoodInforById(m_goodTypes[m][n]);
                m_infos[m].Add(uGoodData);
                CreateGoodModel(uGoodData, m_contents[m].transform, m);

            }
        }
        // These placeholders are not added to m_goods, so Refresh never rebinds them; they stay
        // after the sixth tab's items.
        for (int i = 0; i < 3; ++i)
        {
            GameObject tmp = Instantiate(m_waitSellPrefab) as GameObject;
            tmp.transform.SetParent(m_contents[5].transform);
            tmp.transform.localPosition = Vector3.zero;
            tmp.transform.localScale = Vector3.one;
        }
    }

    void OnEnable()
    {
        Refresh();
        // Count is 6, so this resets the content position of tabs 3 to 5 only.
        for (int i = 2; i < m_contents.Count - 1; i++)
        {
            (m_contents[i].transform as RectTransform).anchoredPosition3D = Vector3.zero;
        }
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, Refresh);
    }

    void OnDisable()
    {
        // Unregistering here means a hidden shop is not refreshed by player-data events.
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, Refresh);
    }

    public void CreateGoodModel(UGoodData good, Transform trParent, int type)
    {
        GameObject tmp = Instantiate(m_goodPrefab) as GameObject;
        tmp.transform.SetParent(trParent);
        tmp.transform.localPosition = Vector3.zero;
        tmp.transform.localScale = Vector3.one;
        GoodModel model = tmp.GetComponent<GoodModel>();
        model.CreateGood(good.data);
        // The type argument is the tab index 0 to 5, so views are added in the same order as
        // m_infos.
        m_goods[type].Add(model);
    }

    public void Refresh()
    {
        for (int i = 0; i < m_infos.Length; i++)
        {
            // The offset gives each item pushed to the end a distinct sortID, in scan order.
            int offset = 0;
            for (int j = 0; j < m_infos[i].Count; j++)
            {
                //已解锁的排在后面
                if (BuyManager.GetInstance().IsHavedByKindId(m_infos[i][j].data.kindsId))
                {
                    // Example: in a tab of three items where only the first is owned, its sortID
                    // becomes 3, so the sort orders them 1, 2, 0.
                    m_infos[i][j].sortID = m_infos[i].Count + offset;
                    offset += 1;
                }
                //武器类型的禁售枪排在后面
                if (m_infos[i][j].data.goodType == GameDefine.EN_GoodType.GoodWeapen
                    && m_infos[i][j].data.nosell
                    && WeaponDataManager.instance.IsNoHaveGunById(int.Parse(m_infos[i][j].data.dataID)))
                {
                    m_infos[i][j].sortID = m_infos[i].Count + offset;
                    offset += 1;
                }
            }
            m_infos[i].Sort((UGoodData left, UGoodData right) => { return left.sortID.CompareTo(right.sortID); });
        }
        for (int i = 0; i < m_goods.Length; i++)
        {
            for (int j = 0; j < m_goods[i].Count; j++)
            {
                // The views are reused rather than recreated, so the j-th view in a grid now shows
                // the j-th sorted item.
                m_goods[i][j].CreateGood(m_infos[i][j].data);
            }
        }
    }

    public ShopManager.GoodInfor getGoodInforById(int id)
    {
        ShopManager.GoodInfor info = new ShopManager.GoodInfor();
        info.goodId = id;
        // Every field is read by the row ID as a string; the type becomes an enum used by Refresh
        // to detect weapons.
        info.goodType = (GameDefine.EN_GoodType)shop.Instance().getIntById(id.ToString(), "type");
        info.goodName = shop.Instance().getById(id.ToString(), "name");
        info.goodDescribe = shop.Instance().getById(id.ToString(), "describe");
        info.goodIcon = shop.Instance().getById(id.ToString(), "pic");
        info.goodDiscount = shop.Instance().getIntById(id.ToString(), "discount_nub");
        info.goodHaveNum = false;
        info.goodLv = 1;
        info.starLv = 1;
        info.typeName = shop.Instance().getById(id.ToString(), "wpn_type_describe");//w物品类型
        info.kindsId = (BuyManager.EN_KindType)shop.Instance().getIntById(id.ToString(), "goods_ID");
        info.goodTag = shop.Instance().getIntById(id.ToString(), "shop_type");
        info.maxFire = shop.Instance().getById(id.ToString(), "manjihuoli");//最大火力
        info.price = shop.Instance().getById(id.ToString(), "price");//价格
        info.dataID = shop.Instance().getById(id.ToString(), "data_ID");//物品的实数据ID， 或者武器ID
        // A sell_icon value of 1 marks the item as no-sell.
        info.nosell = shop.Instance().getIntById(id.ToString(), "sell_icon") == 1 ? true : false;//是否不能购买
        info.goodBgName = shop.Instance().getById(id.ToString(), "object_frame");
        info.Description = shop.Instance().getById(id.ToString(), "description");
        return info;
    }

    public void ShowCurrentScoll(GameDefine.EN_GoodType scollId)
    {
        // Tabs scoll1 to scoll6 are compared with the enum's integer value, so value N shows tab N
        // and hides all the others.
        for (int i = 1; i < 7; i++)
        {
            Transform tr = transform.Find("scoll" + i.ToString());
            if (i == (int)scollId)
            {
                tr.gameObject.SetActive(true);
            }
            else
            {
                tr.gameObject.SetActive(false);
            }
        }
        // Tells the sibling dragEvent object which tab is current; no receiver is required.
        vp_TargetEvent<GameDefine.EN_GoodType>.Send(transform.parent.Find("dragEvent"), EventName.CURRENTSHOPCONTENT, scollId, vp_TargetEventOptions.DontRequireReceiver);
    }

    [ContextMenu("Test")]
    void Test()
    {
        CenterGood(2, BuyManager.EN_KindType.e_YellowAK47);
    }

    public void Center(int index, BuyManager.EN_KindType kindID)
    {
        // Calls CenterGood through TimerUtil after a delay of one frame's deltaTime.
        TimerUtil.In(Time.deltaTime, () =>
        {
            CenterGood(index, kindID);
        });
    }

    //居中物品显示,目前只支持单水平
    public void CenterGood(int index, BuyManager.EN_KindType kindID)
    {
        // Only null and empty arrays are guarded; index itself is not range checked.
        if (m_infos == null || m_infos.Length <= 0)
            return;
        for (int i = 0; i < m_infos[index].Count; i++)
        {
            if (m_infos[index][i].data.kindsId == kindID)
            {
                RectTransform trGood = m_goods[index][i].transform as RectTransform;
                // Example: a cellSize.x of 200, an item x of 500 and padding.left of 10 give a
                // content x of -310.
                float margin = m_contents[index].cellSize.x - trGood.anchoredPosition.x - m_contents[index].padding.left;
                RectTransform trContent = m_contents[index].transform as RectTransform;
                // The y position is always set to 0, so centering only works on horizontal grids.
                trContent.anchoredPosition = new Vector2(margin, 0);
            }
        }
    }
}
