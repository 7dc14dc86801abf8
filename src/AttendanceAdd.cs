/*
 * Builds a horizontal strip of cumulative sign-in award buttons, one per sign_in_total row, and a
 * detail panel that lists the items of the selected award. Start sizes the strip, finds sibling
 * widgets by fixed hierarchy paths, creates the buttons, selects the first unclaimed award and
 * scrolls to it. Each award is shown in one of three states: claimed, not enough days yet, or
 * claimable. The accumulated day count and the per-award claimed flags live in PlayerPrefs under
 * "attendanceDays" and "awardStatus_N". Each AttendanceAddAward child reads them back through
 * GetAttendanceAddDay and GetAwardStatus. GetAward grants the selected award's items, marks the
 * award claimed and redraws the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AttendanceAdd : MonoBehaviour
{
    /// <summary>
    /// Instantiated once per award. Each copy is named "addAward_i", and AttendanceAddAward parses
    /// i from that name, so the naming scheme must not change.
    /// </summary>
    public GameObject m_awardPrefab;
    private Transform m_addInfoPanel;
    private Text m_addDays;
    Transform m_checkText;
    /// <summary>
    /// Award currently shown in the info panel. RefreshAwardInfo sets it, and GetAward and
    /// refreshAllAwardStatus read it. It stays 0 if no award has been selected.
    /// </summary>
    private int m_awardID;       //记录点击

    private GameObject m_getAwardButton;
    private GameObject m_getAwardFinish;
    private GameObject m_getAwardUnFinish;

    private int m_allCount;
    /// <summary>
    /// Width of one award slot. It is used as the x step between buttons and as the scroll
    /// distance.
    /// </summary>
    private float m_oneHeight;

    void Start()
    {
        // Award ids run from 1 to this count and are used as row ids in sign_in_total.
        m_allCount = sign_in_total.Instance().num();
        m_oneHeight = 131f;
        RectTransform localRect_ = transform.GetComponent<RectTransform>();
        // The strip width is fixed at three slots (3 × 131 = 393), whatever the award count.
        localRect_.sizeDelta = new Vector2(m_oneHeight * 3, localRect_.sizeDelta.y);

        // Four levels up; this depends on the exact depth of the prefab hierarchy.
        m_checkText = transform.parent.parent.parent.parent.Find("checkText");

        m_addDays = transform.parent.parent.Find("addTitle/addText").GetComponent<Text>();
        m_addInfoPanel = transform.parent.parent.Find("addInfoPanel");
        m_getAwardButton = transform.parent.parent.Find("addGetAward/addGetAwardButton").gameObject;
        m_getAwardFinish = transform.parent.parent.Find("addGetAward/addGetAwardFinish").gameObject;
        m_getAwardUnFinish = transform.parent.parent.Find("addGetAward/addGetAwardUnFinish").gameObject;
        // The buttons must exist before RefreshDefaultAward, because RefreshAwardInfo finds them
        // by name with transform.Find.
        CreateAllAward();
        RefreshAddDay();
        RefreshDefaultAward();
    }

    private void CreateAllAward()
    {
        for (int i = 1; i <= m_allCount; i++)
        {
            // Award i sits at x = 131 × (i − 1); for example, award 4 sits at 393, just past the
            // three visible slots.
            Vector3 awardPoint = new Vector3(0f + m_oneHeight * (i - 1), 0f, 0f);
            GameObject temp = Instantiate(m_awardPrefab, awardPoint, Quaternion.identity) as GameObject;
            // worldPositionStays is false, so awardPoint becomes the local offset inside the
            // strip.
            temp.transform.SetParent(this.transform, false);
            temp.name = "addAward_" + i.ToString();
        }
    }

    //更新所有奖励的状态
    public void refreshAllAwardStatus()
    {
        // Re-syncs every button's sprite from PlayerPrefs, then recomputes the claim-area state
        // for m_awardID only.
        for (int i = 1; i <= m_allCount; i++)
        {
            transform.Find("addAward_" + i.ToString()).GetComponent<AttendanceAddAward>().refreshAwardStatus();
        }
        m_getAwardButton.SetActive(false);
        m_getAwardFinish.SetActive(false);
        m_getAwardUnFinish.SetActive(false);
        // Claimed takes precedence over the day check, and exactly one of the three claim widgets
        // ends up active.
        if (GetAwardStatus(m_awardID))
        {
            m_getAwardFinish.SetActive(true);
        }
        else if (GetAttendanceAddDay() < sign_in_total.Instance().getIntById(m_awardID.ToString(),"day"))
        {
            m_getAwardUnFinish.SetActive(true);
        }
        else
        {
            m_getAwardButton.SetActive(true);
        }
    }

    //更新连续签到天数
    private void RefreshAddDay()
    {
        // Shows the stored count; 0 when the key has never been written.
        m_addDays.text = GetAttendanceAddDay().ToString();
    }

    //刷新默认信息
    private void RefreshDefaultAward()
    {
        // Selects the first unclaimed award in id order. If every award is claimed, nothing is
        // selected and the panel stays empty.
        for (int i = 1; i <= m_allCount; i++)
        {
            if (!GetAwardStatus(i))
            {
                RefreshAwardInfo(i);
                RefreshAwardScollPos(i);
                return;
            }
        }
    }

    //刷新位置
    private void RefreshAwardScollPos(int awardNo)
    {
        // Awards 1 to 3 are already visible. For a later award n, the strip shifts left by 131 ×
        // (n − 1), putting that award at the left edge; award 5 shifts by 524. The shift is
        // relative to the current position and runs only once, from Start.
        if (awardNo > 3)
        {
            Vector3 scollVec = new Vector3(m_oneHeight * (awardNo - 1),0,0);
            transform.localPosition = transform.localPosition - scollVec;
        }
    }

    //刷新奖励具体信息
    public void RefreshAwardInfo(int awardID)
    {

        // childCount is read once. Destroy takes effect at the end of the frame, so the children
        // keep their indices while this loop runs.
        for (int i = m_addInfoPanel.childCount, childIndex = 0; childIndex < i; childIndex++)
        {
            Transform child = m_addInfoPanel.GetChild(childIndex);
            Destroy(child.gameObject);
        }
        
        m_awardID = awardID;
        for (int i = 1; i <= m_allCount; i++)
        {
            // The selected award gets the larger press scale and every other award the normal
            // scale.
            if (i != awardID)
            {
                transform.Find("addAward_" + i.ToString()).GetComponent<AttendanceAddAward>().setAwardNormal();
            }
            else
            {
                transform.Find("addAward_" + i.ToString()).GetComponent<AttendanceAddAward>().setAwardPress();
            }
        }

        // Each award row holds an item count, then per-item columns suffixed 1..N: items_ID,
        // items_type, items_name and items_nub.
        int awardItemNub = sign_in_total.Instance().getIntById(awardID.ToString(),"items_nub");
        for (int j = 1; j <= awardItemNub; j++)
        {
            Transform itemBoard = GetAddItem(j);
            Image m_itemBoardImg = itemBoard.GetComponent<Image>();
            int m_itemID = sign_in_total.Instance().getIntById(awardID.ToString(), "items_ID" + j.ToString());
            int m_itemType = sign_in_total.Instance().getIntById(awardID.ToString(), "items_type" + j.ToString());
            Image otherImage = itemBoard.Find("itemImage").GetComponent<Image>();
            Vector2 vec = new Vector2();
            // Weapons get a wide 320×140 board with a 300×120 picture taken from wpnConfig. Every
            // other type gets a 100×100 board and icon from IconManager.
            switch ((GameDefine.EN_ObjectType)m_itemType)
            {
                
                case GameDefine.EN_ObjectType.ObjectWeapen:
                    vec = new Vector2(320f, 140f);
                    m_itemBoardImg.sprite = IconManager.Instance.GetSpriteByImgName("bg_weapon_borad_at");
                    m_itemBoardImg.GetComponent<RectTransform>().sizeDelta = vec;
                    vec = new Vector2(300f, 120f);
                    otherImage.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(m_itemID.ToString(), "wpn_config"));
                    otherImage.GetComponent<RectTransform>().sizeDelta = vec;
                    itemBoard.Find("underboard/itemName").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID.ToString(), "items_name" + j.ToString());
                    //隐藏抽奖券类奖励数量
                    itemBoard.Find("countUnderBoard/Text").gameObject.SetActive(false);
                    break;
                default:
                    vec = new Vector2(100f, 100f);
                    m_itemBoardImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId((GameDefine.EN_ObjectType)m_itemType, m_itemID);
                    m_itemBoardImg.GetComponent<RectTransform>().sizeDelta = vec;
                    otherImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_itemID);
                    otherImage.GetComponent<RectTransform>().sizeDelta = vec;
                    itemBoard.Find("underboard/itemName").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID.ToString(), "items_name" + j.ToString());
                    // For non-weapon items, the count label shows the item's items_nubN value.
                    itemBoard.Find("countUnderBoard/Text").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID.ToString(), "items_nub" + j.ToString());
                    break;
                    
            }
        }

        // Same three-way state rule as in refreshAllAwardStatus, applied to the newly selected
        // award.
        m_getAwardButton.SetActive(false);
        m_getAwardFinish.SetActive(false);
        m_getAwardUnFinish.SetActive(false);
        if (GetAwardStatus(awardID))
        {
            m_getAwardFinish.SetActive(true);
        }
        else if (GetAttendanceAddDay() < sign_in_total.Instance().getIntById(awardID.ToString(),"day"))
        {
            m_getAwardUnFinish.SetActive(true);
        }
        else
        {
            m_getAwardButton.SetActive(true);
        }
    }

    //每个奖励选择后，出现一到三个奖励
    Transform GetAddItem(int i)
    {
        // Loads the prefab from Resources on every call and parents it under the info panel.
        GameObject obj = Instantiate(Resources.Load("items/attendace/add_item")) as GameObject;
        obj.transform.SetParent(m_addInfoPanel);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        // The first child holds the board Image plus the itemImage, underboard and countUnderBoard
        // children that RefreshAwardInfo fills. The local name shadows the component's own
        // transform.
        Transform transform = obj.transform.GetChild(0);
        return transform;
    }

    //灰字去掉
    void HideCheckText()
    {
        m_checkText.gameObject.SetActive(false);
        // Moves the text back down by the 120 it rose, so the next GetAward tween starts from the
        // same height.
        m_checkText.localPosition = new Vector3(m_checkText.localPosition.x,m_checkText.localPosition.y-120,m_checkText.localPosition.z);
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    //-----------------------------      点击领取按钮     ----------------------------------
    /////////////////////////////////////////////////////////////////////////////////////////
	public void GetAward()
    {
        m_checkText.gameObject.SetActive(true);
        // The "checkText" rises 120 units over 1.5 seconds, then HideCheckText hides it and resets
        // its position.
        m_checkText.DOLocalMoveY(m_checkText.localPosition.y + 120,1.5f).OnComplete(HideCheckText);
        // 发放具体奖励内容
        int awardItemNub = sign_in_total.Instance().getIntById(m_awardID.ToString(), "items_nub");
        // Each item is granted with its configured id, type and count.
        for (int i = 1; i <= awardItemNub; i++)
        {
            GameDefine.ObjectInfo info;
            info.objectId = sign_in_total.Instance().getIntById(m_awardID.ToString(), "items_ID" + i.ToString());
            info.objectType = (GameDefine.EN_ObjectType)sign_in_total.Instance().getIntById(m_awardID.ToString(), "items_type" + i.ToString());
             info.objectNum = sign_in_total.Instance().getIntById(m_awardID.ToString(), "items_nub" + i.ToString());

            AddObjectManager.Instance.AddObjectByObjectInfo(info, 10);
             if (info.objectType == GameDefine.EN_ObjectType.ObjectWeapen)//是武器打印log
             {
                 // Weapon rewards also raise a weapon-obtained tip.
                 PushManager.PushWeaponTip(new int[] { info.objectId },EN_WEAPONTIPTYPE.e_GetSuccess);
             }
        }

        // The claimed flag is written first, so RefreshAwardInfo shows the finished state rather
        // than the claim button.
        SetAwardStatus(m_awardID);
        RefreshAwardInfo(m_awardID);

        int missionNum = sign_in_total.Instance().getIntById(m_awardID.ToString(), "day");
        // 完成某任务
        transform.Find("addAward_" + m_awardID.ToString()).GetComponent<AttendanceAddAward>().setAwardFinish();

        // The mission is reported with the award's required day count as its key.
        DataReportManager.instance.MissionComplete(MissionDataManager.EN_MissionType.e_attMonthAll, missionNum.ToString());
    }
    /////////////////////////////////////////////////////////////////////////////////////////

    //用于记录连续几天签到
    //获取连续登录天数
    public int GetAttendanceAddDay()
    {
        // Returns 0 when the key has never been written.
        return PlayerPrefs.GetInt("attendanceDays");
    }

    //累加连续登录天数
    public void SetAttendanceAddDay()
    {
        // Adds one to the stored count on each call and updates the label.
        int attendanceAddDayNewNum = PlayerPrefs.GetInt("attendanceDays") + 1;
        PlayerPrefs.SetInt("attendanceDays", attendanceAddDayNewNum);
        RefreshAddDay();
    }

    //设置奖励状态
    private void SetAwardStatus(int awardID)
    {
        // The flag is only ever set to 1 here; this class never clears it.
        PlayerPrefs.SetInt("awardStatus_" + awardID, 1);
    }

    public bool GetAwardStatus(int awardID)
    {
        // A missing key reads as 0, so an award counts as unclaimed until SetAwardStatus runs for
        // it.
        if (PlayerPrefs.GetInt("awardStatus_" + awardID) == 0)
        {
            return false;
        }
        return true;
    }
}
