/*
 * Shows one task of an activity's mission as a row with its name, description, claim buttons and
 * rewards, and lets the player claim the reward once the task is complete. Refresh stores the
 * activity, task index and award list that the claim callback later reads, so Refresh must run
 * before any claim. Claiming asks the network for the time. OnRquestTime grants the reward only if
 * three checks pass: the task's time check, the server date equalling the local date, and the time
 * lying within the activity's begin and end.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameDefine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using BestHTTP;
public class UIDayTaskItem : MonoBehaviour
{
    private Transform m_trans;
    private Text m_titletext;
    private Text m_desText;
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
    private UDAct m_act;
    private int m_index;
    private List<ObjectInfo> m_awards;
    /// <summary>
    /// Caches the widgets by child path and wires only the get button; Refresh merely shows or
    /// hides the got and start buttons.
    /// </summary>
    private void Awake()
    {
        m_trans = transform;
        m_titletext = m_trans.Find("TitleText").GetComponent<Text>();
        m_desText = m_trans.Find("DesText").GetComponent<Text>();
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
    /// One task maps to one index, and its rewards are keyed by index + 1, so task 0 reads rewards
    /// key 1. Exactly one of get, got and start is shown for COMPLETE, GOT or CANGIVING, and none
    /// for any other state.
    /// </summary>
    public void Refresh(UDAct act, int index)
    {
        m_act = act;
        m_index = index;
        m_titletext.text = act.m_mission.m_tasks[m_index].m_Name;
        m_desText.text = act.m_mission.m_tasks[m_index].m_Desciption;
        m_getButton.gameObject.SetActive(m_act.m_mission.TasksStates[m_index] == UDTask.COMPLETE_STATE);
        m_gotButton.gameObject.SetActive(m_act.m_mission.TasksStates[m_index] == UDTask.GOT_STATE);
        m_startButton.gameObject.SetActive(m_act.m_mission.TasksStates[m_index] == UDTask.CANGIVING_STATE);
        // Slots are cleared before filling. Only award positions 0 and 1 fill item slots, and any
        // weapon entry fills the weapon slot, the last one winning.
        m_reward_1_Go.SetActive(false);
        m_reward_2_Go.SetActive(false);
        m_weaponShowGo.SetActive(false);
        if (act.m_rewards.TryGetValue(index+1, out m_awards))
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
                        m_reward_1_Text.text = "*"+m_awards[i].objectNum.ToString();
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
                    m_weaponIcon.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(m_awards[i].objectId.ToString(), "wpn_config"));
                    m_weaponName.text = wpnConfig.Instance().getById(m_awards[i].objectId.ToString(), "wpn_name");
                }
            }
        }
        m_getButton.interactable = true;
    }

    /// <summary>
    /// Disables the button so repeated taps do nothing; OnRquestTime re-enables it as soon as any
    /// answer, null or not, arrives.
    /// </summary>
    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        HttpUtility.Instance.HttpRequestTime(3, false, true, OnRquestTime);
        m_getButton.interactable = false;
    }

    private void OnRquestTime(object obj)
    {
        if (obj == null)
        {
            m_getButton.interactable = true;
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "联网失败\n\n请联网重新领取");
            return;
        }
        m_getButton.interactable = true;
        DateTime now = HttpUtility.StrToDateTime((string)obj);
        DateTime start = Convert.ToDateTime(m_act.m_beginTime);
        DateTime end = Convert.ToDateTime(m_act.m_endTime);

        // A claim needs three checks to pass in order: UDActMgr.CheckNetTimeByTask with the task's
        // condition type and the server time, then the server date equal to the device's local
        // date, then the server time inside the activity's begin and end, both bounds inclusive.
        // Failing either of the first two falls through to the popup saying local and server time
        // differ.
        if (UDActMgr.CheckNetTimeByTask(m_act.m_mission.m_tasks[m_index].m_cdtType, now))
        {
            if (now.Date == DateTime.Now.Date)
            {
                if (DateTime.Compare(now, start) >= 0 && DateTime.Compare(now, end) <= 0)
                {
                    // The task is set to GOT before the items are added, so a repeated callback
                    // finds GOT and grants nothing. Refresh and the state recompute still run in
                    // that case.
                    if (m_act.m_mission.TasksStates[m_index] == UDTask.COMPLETE_STATE)
                    {
                        m_act.m_mission.TasksStates[m_index] = UDTask.GOT_STATE;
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
                        DataReportManager.instance.RecordFightButton(m_act.m_name + "_" + m_act.m_mission.m_tasks[m_index].m_Desciption + "领取");
                    }
                    Refresh(m_act, m_index);
                    UDActMgr.Instance.RefreshTaskState();
                }
                else
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动已过期");
                }
                // Sent for both the granted and the expired outcome. The return keeps the
                // out-of-sync popup below from also showing.
                vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
                return;
            }
        }
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重试");
    }
}
