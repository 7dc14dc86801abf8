/*
 * Displays one gun-fragment row: name, a num/compound_num progress in red or green, star quality
 * and icon. It shows either the compose button or a status marker, depending on whether the player
 * already owns the target gun and holds enough fragments. Composing sends command 100036 with
 * use_type 1. On success the new weapon is unlocked, the cost is reported, a success board appears
 * and PLAYERDATACHANGE is broadcast. WeaponCompositionManager is a lazily created singleton that
 * keeps the fragment list with composable entries first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponCompositionItem : MonoBehaviour 
{
    private Text m_name;
    private Text m_progress;
    private Text m_quality;
    private Image m_icon;
    private GameObject m_insufficient;
    private GameObject m_congzu;
    private GameObject selectGo;
    private GameObject noCpsGo;
    private Button cpsButton;
    private Button sellButton;

    private GameObject m_have;

    /// <summary>
    /// Set by RefreshData and read by Composition, so RefreshData must run before the compose
    /// button is clicked.
    /// </summary>
    public pvp.Debris curData;
    /// <summary>
    /// Child widgets are found by fixed names. The click listener is added only once, here.
    /// </summary>
    void Awake()
    {
        m_name = transform.Find("Name").GetComponent<Text>();
        m_progress = transform.Find("Progress").GetComponent<Text>();
        m_quality = transform.Find("Quality").GetComponent<Text>();
        m_icon = transform.Find("ItemBG/ItemImage").GetComponent<Image>();
        m_congzu = transform.Find("Congzu").gameObject;
        m_insufficient = transform.Find("Insufficient").gameObject;
        selectGo = transform.Find("select").gameObject;
        noCpsGo = transform.Find("noCPS").gameObject;
        selectGo.SetActive(false);
        cpsButton = transform.Find("CPSButton").GetComponent<Button>();
        sellButton = transform.Find("SellButton").GetComponent<Button>();
        m_have = transform.Find("have").gameObject;
        cpsButton.onClick.AddListener(Composition);
    }

    /// <summary>
    /// 选中
    /// </summary>
    public void SelectItem()
    {
        // activeInHierarchy is also false while a parent is inactive; in that case the marker is
        // activated anyway.
        if (!selectGo.activeInHierarchy)
        {
            selectGo.SetActive(true);
        }
    }

    /// <summary>
    /// 取消选中
    /// </summary>
    public void CacelSelect()
    {
        if (selectGo.activeInHierarchy)
        {
            selectGo.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="_data"></param>
    public void RefreshData(pvp.Debris _data)
    {
        curData = _data;
        m_name.text = GunDebris.Instance().getById(curData.id.ToString(), "name");
        // For example, 7 of 10 fragments shows "7/10".
        m_progress.text = curData.num + "/" + curData.compound_num;
        m_quality.text = GunDebris.Instance().getById(curData.id.ToString(), "star");
        int compound_id = GunDebris.Instance().getIntById(curData.id.ToString(), "compound_id");
        m_icon.sprite = IconManager.Instance.GetSpriteByImgName(GunDebris.Instance().getById(curData.id.ToString(), "pic"));
        m_icon.SetNativeSize();
        if (curData.num < curData.compound_num)
        {
            // Color takes components from 0 to 1, so 255 in the red channel renders as full red.
            m_progress.color = new Color (255,0,0);
        }
        else
        {
            // Green with a slight red tint once enough fragments are held.
            m_progress.color = new Color(30 / 255f, 1f, 0f);
        }
        // When the target gun is not owned, enough fragments show the compose button and "Congzu";
        // otherwise "noCPS" and "Insufficient" appear. When the gun is owned, only "have" is
        // shown.
        if (GunDataManager.Instance.GetSameGun(compound_id) < 1)
        {
            m_have.SetActive(false);
            cpsButton.gameObject.SetActive(curData.num>=curData.compound_num);
            noCpsGo.SetActive(curData.num < curData.compound_num);
            m_insufficient.SetActive(curData.num < curData.compound_num);
            m_congzu.gameObject.SetActive(curData.num >= curData.compound_num);
        }
        else
        {
            m_have.SetActive(true);
            cpsButton.gameObject.SetActive(false);
            noCpsGo.SetActive(false);
            m_insufficient.SetActive(false);
            m_congzu.SetActive(false);
        }
        
    }

    //合成
    void Composition()
    {
        // The request carries the player uid, the fragment id and use_type 1.
        uint cmd = 100036;
        pvp.UseDebrisReq proto = new pvp.UseDebrisReq();
        proto.uid = SaveManager.Instance.GetUID();
        proto.debris_id = curData.id;
        proto.use_type = 1;
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, proto,OnComposition);
    }

    void OnComposition(uint cmd, byte[] content)
    {
        // An undecodable reply reaches ShowNetError as status -2.
        pvp.UseDebrisRes proto = Network.PackCodec.Deserialize<pvp.UseDebrisRes>(content);
        if (proto != null && proto.status == 0)
        {
            // proto.id is the composed weapon's id; it also selects the success board.
            WeaponDataManager.instance.weaponUnLock(proto.id);
            string newWeaponName = wpnConfig.Instance().getById(proto.id.ToString(), "wpn_name");
            // The report uses compound_num as the number of fragments spent.
            DataReportManager.instance.FragCostComposition(DataReportManager.EN_ITEMSOURCE.ITEM_FRAGCOMPOSITION, m_name.text, curData.compound_num, newWeaponName);
            ShowSuccess(proto.id);
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(proto==null?-2:proto.status);
        }
    }
    //显示合成成功
    void ShowSuccess(int weaponID)
    {
        // Loaded from Resources on each success, with scale reset to one.
        GameObject obj = GameObject.Instantiate(Resources.Load("common/CompositionSuccessBoard")) as GameObject;
        obj.transform.localScale = Vector3.one;
        UICompositionSuccess script = obj.GetComponent<UICompositionSuccess>();
        script.UpdateUI(weaponID);
    }
}

/// <summary>
/// Holds the fragment list received from the server, reordered so fragments that can be composed
/// now come first.
/// </summary>
public class WeaponCompositionManager
{
    private static WeaponCompositionManager m_instance;
    private static readonly object lockHelper = new object();

    public static WeaponCompositionManager Instance
    {
        get
        {
            // Double-checked locking, so only one instance is created even with concurrent first
            // access.
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                    {
                        m_instance = new WeaponCompositionManager();
                    }
                }
            }
            return m_instance;
        }
    }

    public List<pvp.Debris> debrisList = new List<pvp.Debris>();

    public void InitData(pvp.GetGunDebrisRes res)
    {
        // The old list is cleared, then replaced by the response's own list, which is sorted in
        // place.
        debrisList.Clear();
        debrisList = res.debris;
        // Sorted by fragment count, highest first.
        debrisList.Sort((left, right) =>
        {
            return right.num.CompareTo(left.num);
        });
        List<pvp.Debris> avaliable = new List<pvp.Debris>(); // 可合成
        int i;
        int id;
        // A fragment is composable when its target gun is not owned and num ≥ compound_num.
        // Composable fragments keep their count order.
        for (i = 0; i < debrisList.Count; i++)
        {
            id = GunDebris.Instance().getIntById(debrisList[i].id.ToString(), "compound_id");
            if (GunDataManager.Instance.GetSameGun(id) <= 0)
            {
                if (debrisList[i].num >= debrisList[i].compound_num)
                {
                    avaliable.Add(debrisList[i]);
                }
            }
            
        }
        // The remaining fragments follow in count order. For example, counts 12, 8 and 3 with
        // needs 15, 5 and 10 give 8, 12, 3.
        for(int j = 0; j < debrisList.Count; j++)
        {
            if(!avaliable.Contains(debrisList[j]))
            {
                avaliable.Add(debrisList[j]);
            }
        }
        // The field now points to a new list, so earlier references keep the old order.
        debrisList = avaliable;
    }

}
