/*
 * Shows one chapter of an activity's mission, built from two consecutive tasks, and lets the
 * player claim the chapter reward once both tasks are complete. Awake caches the child widgets by
 * path and wires the claim button. The owner must then call Refresh with the activity and chapter
 * index, because Refresh stores the activity, the index and the award list that the claim handler
 * later reads. A claim first asks the network for the time. Only in OnRquestTime, and only if that
 * time lies within the activity's begin and end time, are both tasks marked as got, the awards
 * granted and the row redrawn.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameDefine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using BestHTTP;

public class UIChapterItem : MonoBehaviour
{
    private Transform m_trans;
    private Text m_titletext;
    private Text m_task_1_TitleText;
    private Text m_task_1_ContentText;
    private Text m_task_1_NumText;
    private Text m_task_2_TitleText;
    private Text m_task_2_ContentText;
    private Text m_task_2_NumText;
    private GameObject m_reward_1_Go;
    private Image m_reward_1_bg;
    private Image m_reward_1_IconImage;
    private Text m_reward_1_Text;
    private GameObject m_reward_2_Go;
    private Image m_reward_2_bg;
    private Image m_reward_2_IconImage;
    private Text m_reward_2_Text;
    private GameObject m_weaponShowGo;
    private Image m_weaponIcon;
    private Text m_weaponName;
    private Button m_getButton;
    private Button m_gotButton;
    private Button m_startButton;
    /// <summary>
    /// Activity, chapter index and award list from the last Refresh. OnRquestTime reads all three,
    /// so a claim always acts on the chapter that was last drawn.
    /// </summary>
    private UDAct m_act;
    private int m_index;
    private List<ObjectInfo> m_awards;
    /// <summary>
    /// Looks up every widget by its path under this object, so renaming a child in the prefab makes
    /// Find return null and the GetComponent call on it throw. Only the get button gets a listener
    /// here; Refresh merely shows or hides the got and start buttons.
    /// </summary>
    private void Awake()
    {
        m_trans = transform;
        m_titletext = m_trans.Find("TitleText").GetComponent<Text>();
        m_task_1_TitleText = m_trans.Find("TaskItem_1/TitleText").GetComponent<Text>();
        m_task_1_ContentText = m_trans.Find("TaskItem_1/ContentText").GetComponent<Text>();
        m_task_1_NumText = m_trans.Find("TaskItem_1/NumText").GetComponent<Text>();
        m_task_2_TitleText = m_trans.Find("TaskItem_2/TitleText").GetComponent<Text>();
        m_task_2_ContentText = m_trans.Find("TaskItem_2/ContentText").GetComponent<Text>();
        m_task_2_NumText = m_trans.Find("TaskItem_2/NumText").GetComponent<Text>();
        m_reward_1_Go = m_trans.Find("RewardItem_1").gameObject;
        m_reward_1_bg = m_trans.Find("RewardItem_1/Background").GetComponent<Image>();
        m_reward_1_IconImage = m_trans.Find("RewardItem_1/Icon").GetComponent<Image>();
        m_reward_1_Text = m_trans.Find("RewardItem_1/Text").GetComponent<Text>();
        m_reward_2_Go = m_trans.Find("RewardItem_2").gameObject;
        m_reward_2_bg = m_trans.Find("RewardItem_2/Background").GetComponent<Image>();
        m_reward_2_IconImage = m_trans.Find("RewardItem_2/Icon").GetComponent<Image>();
        m_reward_2_Text = m_trans.Find("RewardItem_2/Text").GetComponent<Text>();
        m_weaponShowGo = m_trans.Find("Weapon").gameObject;
        m_weaponIcon = m_trans.Find("Weapon/Icon").GetComponent<Image>();
        m_weaponName = m_trans.Find("Weapon/Name").GetComponent<Text>();
        m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
        m_gotButton = m_trans.Find("GotButton").GetComponent<Button>();
        m_startButton = m_trans.Find("StartButton").GetComponent<Button>();
        m_getButton.onClick.AddListener(GetAward);
    }
    /// <summary>
    /// Chapter index maps to the task pair index * 2 and index * 2 + 1, and to rewards key index +
    /// 1, so chapter index 3 uses tasks 6 and 7 and rewards key 4. Each call rewrites the title,
    /// task texts, progress visibility, buttons and reward slots from the activity.
    /// </summary>
    public void Refresh(UDAct act, int index)
    {
        m_act = act;
        m_index = index;
        m_titletext.text = string.Format("第 {0} 章内容", m_act.m_mission.m_tasks[index * 2].m_chapter);
        m_task_1_TitleText.text = string.Format("任务{0}", m_act.m_mission.m_tasks[index * 2].m_chapterCount);
        m_task_2_TitleText.text = string.Format("任务{0}", m_act.m_mission.m_tasks[index * 2 + 1].m_chapterCount);
        // When the pair's first task is in CANGET_STATE, both descriptions become a prompt to
        // finish the earlier chapters. The progress texts are not rewritten in that case and keep
        // whatever they held before.
        if (act.m_mission.TasksStates[index * 2] == UDTask.CANGET_STATE)
        {
            m_task_1_ContentText.text = "请完成前面章节内容";
            m_task_2_ContentText.text = "请完成前面章节内容";
        }
        else
        {
            // Progress reads as (done/needed), taken from m_taskCount and the task's m_cdtCount;
            // for example 2 done of 5 needed gives (2/5).
            string curNum = string.Format("({0}/{1})", m_act.m_mission.m_taskCount[index * 2], m_act.m_mission.m_tasks[index * 2].m_cdtCount);
            string curNum2 = string.Format("({0}/{1})", m_act.m_mission.m_taskCount[index * 2 + 1], m_act.m_mission.m_tasks[index * 2 + 1].m_cdtCount);
            m_task_1_ContentText.text = m_act.m_mission.m_tasks[index * 2].m_Desciption;
            m_task_2_ContentText.text = m_act.m_mission.m_tasks[index * 2 + 1].m_Desciption;
            m_task_1_NumText.text = curNum;
            m_task_2_NumText.text = curNum2;
        }

        // The progress counters are shown only while at least one of the two tasks is in
        // CANGIVING_STATE. The start button, below, follows the second task's state alone.
        if (m_act.m_mission.TasksStates[index * 2] == UDTask.CANGIVING_STATE || m_act.m_mission.TasksStates[index * 2 + 1] == UDTask.CANGIVING_STATE)
        {
            m_task_1_NumText.gameObject.SetActive(true);
            m_task_2_NumText.gameObject.SetActive(true);
        }
        else
        {
            m_task_1_NumText.gameObject.SetActive(false);
            m_task_2_NumText.gameObject.SetActive(false);
        }       
        m_startButton.gameObject.SetActive(m_act.m_mission.TasksStates[index * 2 + 1] == UDTask.CANGIVING_STATE);
        // Get is shown only when both tasks are COMPLETE, and got only when both are GOT, so a
        // mixed pair shows neither button.
        m_getButton.gameObject.SetActive(m_act.m_mission.TasksStates[index * 2] == UDTask.COMPLETE_STATE && m_act.m_mission.TasksStates[index * 2 + 1] == UDTask.COMPLETE_STATE);
        m_gotButton.gameObject.SetActive(m_act.m_mission.TasksStates[index * 2] == UDTask.GOT_STATE && m_act.m_mission.TasksStates[index * 2 + 1] == UDTask.GOT_STATE);
        // Both dates become yyyyMMdd integers, so equality means the same calendar day: local
        // device time on one side, the mission's chapter time on the other. On that day, the
        // chapter whose number equals m_chapterIndex shows an opens-at-midnight notice in its
        // title and both task texts, except when that index is 1.
        int gameTime = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
        int chapterTime = int.Parse(act.m_mission.m_chapterTime.ToString("yyyyMMdd"));        
        if (gameTime == chapterTime && m_act.m_mission.m_chapterIndex == m_act.m_mission.m_tasks[index * 2].m_chapter && m_act.m_mission.m_chapterIndex != 1)
        {
            m_titletext.text = string.Format("第 {0} 章内容将在零点开启", m_act.m_mission.m_tasks[index * 2].m_chapter);
            m_task_1_ContentText.text = string.Format("第 {0} 章内容将在零点开启", m_act.m_mission.m_tasks[index * 2].m_chapter);
            m_task_2_ContentText.text = string.Format("第 {0} 章内容将在零点开启", m_act.m_mission.m_tasks[index * 2].m_chapter);
        }
        // All three reward slots are hidden first, so slots filled for a previously drawn chapter
        // do not linger when the new award list is shorter or absent.
        m_reward_1_Go.SetActive(false);
        m_reward_2_Go.SetActive(false);
        m_weaponShowGo.SetActive(false);
        // Only list positions 0 and 1 fill the two item slots, so a non-weapon at position 2 or
        // later is not shown. A weapon at any position fills the single weapon slot, and the last
        // weapon wins. A weapon at position 0 leaves item slot 1 hidden.
        if (m_act.m_rewards.TryGetValue(index + 1, out m_awards))
        {
            for (int i = 0; i < m_awards.Count; i++)
            {
                ObjectInfo objInfo = m_awards[i];
                if (objInfo.objectType != EN_ObjectType.ObjectWeapen)//道具
                {
                    if (i == 0)
                    {
                        m_reward_1_IconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                        m_reward_1_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(m_awards[i].objectType, m_awards[i].objectId);
                        m_reward_1_Text.text = "*" + m_awards[i].objectNum.ToString();
                        m_reward_1_Go.SetActive(true);
                    }
                    else if (i == 1)
                    {
                        m_reward_2_IconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                        m_reward_2_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(m_awards[i].objectType, m_awards[i].objectId);
                        m_reward_2_Text.text = "*" + m_awards[i].objectNum.ToString();
                        m_reward_2_Go.SetActive(true);
                    }
                }
                else//武器
                {
                    m_weaponShowGo.SetActive(true);
                    // Both the icon image name and the display name come from the weapon config
                    // row whose id is the award's objectId.
                    m_weaponIcon.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(m_awards[i].objectId.ToString(), "wpn_config"));
                    m_weaponName.text = wpnConfig.Instance().getById(m_awards[i].objectId.ToString(), "wpn_name");
                }
            }
        }
        // Turns claiming back on; GetAward switches it off while the time request is pending.
        m_getButton.interactable = true;
    }

    /// <summary>
    /// Plays the click sound, requests the network time with OnRquestTime as the callback, and
    /// disables the button so further taps do nothing until the answer arrives.
    /// </summary>
    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        HttpUtility.Instance.HttpRequestTime(3, false, true, OnRquestTime);
        m_getButton.interactable = false;
    }

    private void OnRquestTime(object obj)
    {
        // A null result counts as a failed request: claiming is re-enabled and a popup asks the
        // player to reconnect and retry. Nothing is granted and no data-change event is sent.
        if (obj == null)
        {
            m_getButton.interactable = true;
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "联网失败\n\n请联网重新领取");
            return;
        }
        m_getButton.interactable = true;
        // The server time string is checked against the activity's begin and end times, with both
        // bounds inclusive.
        DateTime now = HttpUtility.StrToDateTime((string)obj);
        DateTime start = Convert.ToDateTime(m_act.m_beginTime);
        DateTime end = Convert.ToDateTime(m_act.m_endTime);
        if (DateTime.Compare(now, start) >= 0 && DateTime.Compare(now, end) <= 0)
        {
            // Both tasks must still be COMPLETE. They are set to GOT before the awards are added,
            // so a later callback for the same chapter finds GOT and grants nothing.
            if (m_act.m_mission.TasksStates[m_index * 2] == UDTask.COMPLETE_STATE && m_act.m_mission.TasksStates[m_index * 2 + 1] == UDTask.COMPLETE_STATE)
            {
                m_act.m_mission.TasksStates[m_index * 2] = UDTask.GOT_STATE;
                m_act.m_mission.TasksStates[m_index * 2 + 1] = UDTask.GOT_STATE;
                for (int i = 0; i < m_awards.Count; i++)
                {
                    AddObjectManager.Instance.AddObjectByObjectInfo(m_awards[i], OutputSource.e_Activity);
                }
                // If the awards include weapons, a weapon tip is pushed instead of the generic
                // claimed popup.
                int[] weaponIdByGoodsId = BuyManager.GetInstance().GoodIsHaveWeapon(m_awards);
                if (weaponIdByGoodsId.Length > 0)
                {
                    PushManager.PushWeaponTip(weaponIdByGoodsId, EN_WEAPONTIPTYPE.e_GetSuccess);
                }
                else
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "领取成功");
                }
                DataReportManager.instance.RecordFightButton(m_act.m_name + "_" + m_act.m_mission.m_tasks[m_index * 2].m_Desciption + "_" + m_act.m_mission.m_tasks[m_index * 2 + 1].m_Desciption + "领取");
            }
            // The redraw and the manager's task-state recompute run even when nothing was granted.
            // PLAYERDATACHANGE is sent for both the in-range and the expired outcome.
            Refresh(m_act, m_index);
            UDActMgr.Instance.RefreshTaskState();
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动已过期");
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    private void CanGetAward(HTTPRequest originalRequest, HTTPResponse response)
    {
        if (response != null)
        {
            m_getButton.interactable = true;
            DateTime now = HttpUtility.StrToDateTime((string)response.DataAsText);
            DateTime start = Convert.ToDateTime(m_act.m_beginTime);
            DateTime end = Convert.ToDateTime(m_act.m_endTime);
            if (DateTime.Compare(now, start) >= 0 && DateTime.Compare(now, end) <= 0)
            {
                if (m_act.m_mission.TasksStates[m_index * 2] == UDTask.COMPLETE_STATE && m_act.m_mission.TasksStates[m_index * 2 + 1] == UDTask.COMPLETE_STATE)
                {
                    m_act.m_mission.TasksStates[m_index * 2] = UDTask.GOT_STATE;
                    m_act.m_mission.TasksStates[m_index * 2 + 1] = UDTask.GOT_STATE;
                    for (int i = 0; i < m_awards.Count; i++)
                    {
                        AddObjectManager.Instance.AddObjectByObjectInfo(m_awards[i], OutputSource.e_Activity);
                    }
                    int[] weaponIdByGoodsId = BuyManager.GetInstance().GoodIsHaveWeapon(m_awards);
                    if (weaponIdByGoodsId.Length > 0)
                    {
                        PushManager.PushWeaponTip(weaponIdByGoodsId, EN_WEAPONTIPTYPE.e_GetSuccess);
                    }
                    else
                    {
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "领取成功");
                    }
                    DataReportManager.instance.RecordFightButton(m_act.m_name + "_" + m_act.m_mission.m_tasks[m_index * 2].m_Desciption + "_" + m_act.m_mission.m_tasks[m_index * 2 + 1].m_Desciption + "领取");
                }
                Refresh(m_act, m_index);
                UDActMgr.Instance.RefreshTaskState();
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动已过期");
            }
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
        else
        {
            m_getButton.interactable = true;
        }
    }
}
