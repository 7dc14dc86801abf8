/*
 * Drives one award button in the AttendanceAdd strip. On Start it takes its award id from the
 * number after the last "_" in its object name, and reads the required day count from
 * sign_in_total. It then shows one of three states: days not reached, reached but unclaimed, or
 * claimed. Each state has a normal sprite and a pressed sprite. Whether the button counts as
 * pressed is inferred from which sprite is currently assigned. The parent also sets the scale
 * through setAwardPress and setAwardNormal. Clicking the button asks the parent to show this
 * award's items.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AttendanceAddAward : MonoBehaviour ,IPointerClickHandler
{
    public Sprite m_noGetAward;                 //未领取证，并且没签到
    public Sprite m_unGetAward;                 //未领取证已签到
    public Sprite m_getAward;                   //已领取
     public Sprite m_noGetAwardPress;                 //未领取证，并且没签到
     public Sprite m_unGetAwardPress;                 //未领取证已签到
     public Sprite m_getAwardPress;                   //已领取                            
    private AttendanceAdd m_awardAddScript;     //累加签到父脚本

    private int m_awardID;                      //当前奖励id
    private int m_awardDay;                     //当前奖励对应签到累加天数

    /// <summary>
    /// 0.9 is used for unselected buttons and 1.1 for the selected one.
    /// </summary>
    private Vector3 m_normalScale = new Vector3(0.9f, 0.9f, 0.9f);
    private Vector3 m_pressScale = new Vector3(1.1f, 1.1f, 1.1f);

    void Start()
    {
        // The parent must carry AttendanceAdd. The parent reads day counts and claimed flags
        // through this reference on every refresh.
        m_awardAddScript = transform.parent.GetComponent<AttendanceAdd>();
        string m_awardIDString = transform.name;
        // For example, "addAward_12" gives "12". int.Parse throws if the suffix is not numeric.
        m_awardIDString = m_awardIDString.Substring(m_awardIDString.LastIndexOf("_") + 1);
        m_awardID = int.Parse(m_awardIDString);
        m_awardDay = sign_in_total.Instance().getIntById(m_awardID.ToString(),"day");
        // Label shows the required day count followed by the day character.
        transform.Find("awardDayText").GetComponent<Text>().text = m_awardDay.ToString() + "天";
        refreshAwardStatus();
    }
    /// <summary>  
    /// 设置精灵的大小  
    /// </summary>  
    /// <param name="_orgSprite"></param>  
    /// <param name="_tarSprite"></param>  
    /// <param name="_scale"></param>  
    public void SetSpriteScale(Sprite _orgSprite, Sprite _tarSprite, float _scale)
    {
        // Cuts a new sprite from the same texture, keeping the source rect's origin and scaling
        // its width and height by _scale, with a centred pivot. A 100×80 rect at scale 0.5 becomes
        // 50×40.
        _tarSprite = Sprite.Create(_orgSprite.texture, 
            new  Rect(_orgSprite.rect.x,_orgSprite.rect.y,_orgSprite.rect.width * _scale,_orgSprite.rect.height * _scale),
            new Vector2(0.5f,0.5f));
    }
    //刷新奖励状态
    public void refreshAwardStatus()
    {
        Image m_awardSprite = GetComponent<Image>();
        bool m_isPress;
        // Any sprite other than the three normal variants, including the prefab's initial sprite,
        // is treated as pressed.
        if(m_awardSprite.sprite == m_noGetAward || m_awardSprite.sprite == m_getAward || m_awardSprite.sprite == m_unGetAward)
        {
            m_isPress = false;

        }
        else
        {
            m_isPress = true;
        }
        // Checked in order: required days not reached, then claimed, otherwise claimable. An award
        // needing more days than stored never shows as claimed here, even if its flag is set.
        if (m_awardDay > m_awardAddScript.GetAttendanceAddDay())
        {
            if(m_isPress)
                m_awardSprite.sprite = m_noGetAwardPress;
            else
                m_awardSprite.sprite = m_noGetAward;
        }
        else if (m_awardAddScript.GetAwardStatus(m_awardID))
        {
            if (m_isPress)
                m_awardSprite.sprite = m_getAwardPress;
            else
                m_awardSprite.sprite = m_getAward;
        }
        else
        {
            if (m_isPress)
                m_awardSprite.sprite = m_unGetAwardPress;
            else
                m_awardSprite.sprite = m_unGetAward;
        }

        // A pressed sprite gets the 0.9 scale and a normal sprite gets the 1.1 scale.
        if (m_isPress)
        {
            m_awardSprite.transform.localScale = m_normalScale;
        }
        else
        {
            m_awardSprite.transform.localScale = m_pressScale;
        }
    }
    public void setAwardFinish()
    {
        GetComponent<Image>().sprite = m_getAward;
    }

    public void setAwardGet()
    {
        // Sets the reached-but-unclaimed normal sprite.
        GetComponent<Image>().sprite = m_unGetAward;
    }

    public void setAwardPress()
    {
        Image m_awardSprite = GetComponent<Image>();
        m_awardSprite.transform.localScale = m_pressScale;
    }

    public void setAwardNormal()
    {
        Image m_awardSprite = GetComponent<Image>();
        m_awardSprite.transform.localScale = m_normalScale;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The parent redraws the info panel and rescales every button, including this one.
        m_awardAddScript.RefreshAwardInfo(m_awardID);
    }
}
