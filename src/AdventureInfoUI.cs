/*
 * Drives the level-detail panel of the adventure map: whenever a level is chosen, it fills in that
 * level's title, picture, three mission targets and two award values, or shows the chapter lock
 * panel instead. It keeps the chosen level number in m_levelNum, and the four Refresh helpers read
 * that field, so it has to be stored before they run. Level picks arrive either through the global
 * REFRESH_LEVEL event, which is only listened to while the panel is enabled, or through a direct
 * RefreshInfo call that also carries lock state and chapter. The main menu's back event either
 * closes the item picker or leaves the screen.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Looks up all its child widgets by fixed hierarchy paths, so renaming a child in the prefab
/// breaks the matching Find call with a null reference.
/// </summary>
public class AdventureInfoUI : MonoBehaviour {
    private ObscuredInt m_levelNum = 0;
    private Text m_infoText;
    private Text m_targetTextOne;
    private Text m_targetTextTwo;
    private Text m_targetTextThree;
    private Text m_expValue;
    private Text m_coinValue;
    private GameObject m_lockInfo;
    private GameObject m_unLockInfo;
    private GameObject m_lockButton;
    private GameObject m_startButton;
    private GameObject m_infoLockTips;
    private GameObject m_itemChoose;
    private GameObject m_levelInfo;
    private Button m_startFight;
    private Image m_infoImage;

    private void Awake() {
        m_infoText = transform.Find("Title/info_text").GetComponent(typeof(Text)) as Text;
        m_targetTextOne = transform.Find("unlockInfo/target/missionOne/missionTextOne").GetComponent(typeof(Text)) as Text;
        m_targetTextTwo = transform.Find("unlockInfo/target/missionTwo/missionTextTwo").GetComponent(typeof(Text)) as Text;
        m_targetTextThree = transform.Find("unlockInfo/target/missionThree/missionTextThree").GetComponent(typeof(Text)) as Text;
        m_expValue = transform.Find("unlockInfo/award/coinBoard/coinNumber").GetComponent(typeof(Text)) as Text;
        m_coinValue = transform.Find("unlockInfo/award/expBoard/expNumber").GetComponent(typeof(Text)) as Text;
        m_lockInfo = transform.Find("lockInfo").gameObject;
        m_unLockInfo = transform.Find("unlockInfo").gameObject;
        m_lockButton = transform.Find("ImageLock").gameObject;
        m_startButton = transform.Find("battleStart").gameObject;
        m_infoLockTips = transform.Find("lockInfo/lock_tips").gameObject;

        m_itemChoose = transform.Find("itemChoose").gameObject;
        m_levelInfo = transform.Find("info").gameObject;
        m_startFight = transform.Find("itemBattleButton").GetComponent(typeof(Button)) as Button;
        m_infoImage = transform.Find("info/info_image").GetComponent(typeof(Image)) as Image;
    }

    /// <summary>
    /// Registration is paired with OnDisable, so a hidden panel ignores level picks and back
    /// presses.
    /// </summary>
    private void OnEnable() {
        vp_GlobalEvent<ObscuredInt>.Register(EventName.REFRESH_LEVEL, RefreshInfo);
        // 主界面的返回按钮发给地图界面（本界面的根）的返回，与 BackBtn 一样先收起选道具
        vp_TargetEvent.Register(transform.root, EventName.MAINMENUBACK, backFormLevel);
    }

    private void OnDisable() {
        vp_GlobalEvent<ObscuredInt>.Unregister(EventName.REFRESH_LEVEL, RefreshInfo);
        vp_TargetEvent.Unregister(transform.root, EventName.MAINMENUBACK, backFormLevel);
    }

    /// <summary>
    /// Public entry that also sets the lock state and chapter. It can be called before Awake has
    /// run, for example while the object has never been active, so a missing m_infoText triggers
    /// the lookups first.
    /// </summary>
    public void RefreshInfo(ObscuredInt levelNum, ObscuredBool isLock, ObscuredInt chapterIndex) {
        if (m_infoText == null) {
            Awake();
        }
        isLockChapter(levelNum, isLock, chapterIndex);
    }

    /// <summary>
    /// Does nothing unless the item picker is open; otherwise it restores the level info and hides
    /// the separate battle button.
    /// </summary>
    public void ItemChooseReturn() {
        if (m_itemChoose.activeSelf) {
            m_levelInfo.SetActive(true);
            m_unLockInfo.SetActive(true);
            m_itemChoose.SetActive(false);
            m_startFight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Backs from level.
    /// </summary>
    public void backFormLevel() {
        // The back press is used up by closing the item picker when it is open, so only a second
        // press reaches MainFunc.back.
        if (m_itemChoose.activeSelf) {
            m_levelInfo.SetActive(true);
            m_unLockInfo.SetActive(true);
            m_itemChoose.SetActive(false);
            m_startFight.gameObject.SetActive(false);
        } else {
            MainFunc.back();
        }
    }

    /// <summary>
    /// Locked and unlocked states show opposite sets of widgets. A locked chapter fetches its texts
    /// by chapter index instead of by level, and the unlock hint turns each "d%" marker into a line
    /// break.
    /// </summary>
    private void isLockChapter(ObscuredInt levelNum, ObscuredBool isLock, ObscuredInt chapterIndex) {
        m_levelNum = levelNum;
        m_lockInfo.SetActive(isLock);
        m_lockButton.SetActive(isLock);
        m_startButton.SetActive(!isLock);
        m_unLockInfo.SetActive(!isLock);

        if (isLock) {
            vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, chapterIndex);
            m_infoText.text = level_title.Instance().getById(chapterIndex.ToString(), "level_name");
            m_infoLockTips.GetComponent<Text>().text = level_title.Instance()
                                                                  .getById(chapterIndex.ToString(), "level_unlock")
                                                                  .Replace("d%", "\n");
        } else {
            RefreshTitleInfo();
            RefreshTargetInfo();
            RefreshAwardInfo();
            RefreshTitleImage();
        }
    }

    /// <summary>
    /// Handler for the global REFRESH_LEVEL event. It assumes the level is unlocked and leaves the
    /// lock widgets as they were.
    /// </summary>
    private void RefreshInfo(ObscuredInt levelNum) {
        m_levelNum = levelNum;
        RefreshTitleInfo();
        RefreshTargetInfo();
        RefreshAwardInfo();
        RefreshTitleImage();
    }

    /// <summary>
    /// 刷新标题图
    /// </summary>
    private void RefreshTitleImage() {
        // The level number is first mapped to an adventure level id before the table lookup. An
        // image value of 3 would load the sprite "chapter/chapter_3".
        int imageId = (int)level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(m_levelNum), "image");
        m_infoImage.sprite = IconManager.Instance.GetSpriteByImgName("chapter/chapter_" + imageId);
    }

    private void RefreshTitleInfo() {
        // Tells other listeners which chapter page the level belongs to before the title is filled
        // in.
        vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, GlobalLevelData.Instance.GetLevelPageEx(m_levelNum));
        m_infoText.text = level.Instance()
                               .getById(GlobalLevelData.GetAdventrureLevelId(m_levelNum), "name");
    }

    /// <summary>
    /// 刷新目标
    /// </summary>
    private void RefreshTargetInfo() {
        // Slots 1 to 3 fill the three target lines in order.
        m_targetTextOne.text = MissionInfo.GetMissionInfo(m_levelNum, 1);
        m_targetTextTwo.text = MissionInfo.GetMissionInfo(m_levelNum, 2);
        m_targetTextThree.text = MissionInfo.GetMissionInfo(m_levelNum, 3);
    }

    /// <summary>
    /// 刷新奖励
    /// </summary>
    private void RefreshAwardInfo() {
        // Award kinds 1 and 2 are turned into text for the two award boards.
        m_expValue.text = MissionInfo.GetMissonAward(m_levelNum, 1).ToString();
        m_coinValue.text = MissionInfo.GetMissonAward(m_levelNum, 2).ToString();
    }
}
