/*
 * Runs the level-complete board: on Start it caches the board's UI children, reads the level's
 * three mission goals, fills the mission, reward and drop lists, saves level status and stars,
 * unlocks follow-on levels and reports the pass. It then plays a timed sequence through TimerUtil:
 * a title effect, one marker and one sparkle per finished mission, then an experience bar that
 * FixedUpdate animates and ProgressExp refills once per level gained. At 4.5 seconds LevelEnd
 * grants gold, diamonds and drop items and enables the buttons. The timer callbacks share the
 * mission cursors, the experience fractions and m_missionArray.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SucessBoardManager : MonoBehaviour {
    private GameObject m_awardOneNode;
    private GameObject m_awardTwoNode;
    private GameObject m_awardThreeNode;

    private Image m_awardOne;
    private Image m_awardTwo;
    private Image m_awardThree;
    private Image m_expProgress;

    private Text m_awardTextOne;
    private Text m_awardTextTwo;
    private Text m_awardTextThree;
    private Text m_expValue;
    private Text m_coinValue;
    private Text m_diamondValue;

    private Transform m_expValuePercent;
    private Transform m_coinValuePercent;
    private Transform m_diamondValuePercent;

    private Text m_expVipValue;
    private Text m_coinVipValue;
    private Text m_diamondVipValue;

    private Text m_levelValue;

    /// <summary>
    /// Mission goal types for the current level, read in Start from the level table's obj_N_type
    /// columns and passed with the matching value to MissionInfo.isFinishMission.
    /// </summary>
    private ObscuredInt m_awardOneType;
    private ObscuredInt m_awardTwoType;
    private ObscuredInt m_awardThreeType;

    /// <summary>
    /// Goal parameters from the obj_N_param columns, paired by position with the three type fields
    /// above.
    /// </summary>
    private float m_awardOneValue;
    private float m_awardTwoValue;
    private float m_awardThreeValue;
    /// <summary>
    /// One-based cursor into m_missionArray for showMissionEffect; it advances until it reaches
    /// m_finishMissionCount.
    /// </summary>
    private ObscuredInt m_missionCount = 1;
    /// <summary>
    /// Separate one-based cursor for showMissionParticleEffect, so the sparkles can run their own
    /// chain, started half a second after the markers.
    /// </summary>
    private ObscuredInt m_missionEffectCount = 1;
    /// <summary>
    /// Seconds elapsed in the current bar fill; FixedUpdate divides it by 0.8, so one fill takes
    /// 0.8 seconds, and it is reset to zero on each level up.
    /// </summary>
    private ObscuredFloat m_lvPercentTime = 0.0f;
    /// <summary>
    /// Experience still waiting to be put into the bar; ProgressExp takes at most one level's worth
    /// from it per call.
    /// </summary>
    private ObscuredFloat m_extraExp = 0.0f;

    // 按钮
    private Button m_returnChoose;
    private Button m_nextLevel;

    private int m_finishMissionCount;
    private bool m_isStartLv;
    /// <summary>
    /// Start and end fill fractions (0 to 1) that FixedUpdate lerps between for the current bar
    /// pass.
    /// </summary>
    private ObscuredFloat m_curExpPercent;
    private ObscuredFloat m_wiiExpPercent;
    private int m_playerLevel;
    /// <summary>
    /// Set the first time the bar ends with no experience left after a level up, so the level-up
    /// popup is shown at most once.
    /// </summary>
    private bool m_levelUp;
    /// <summary>
    /// Holds the numbers (1 to 3) of finished missions packed from index 0 in mission order; unused
    /// slots stay 0. Three slots cover all three missions.
    /// </summary>
    private int[] m_missionArray;

    private Transform m_success_ScrollZ;

    void Start() {
        m_missionArray = new int[3];

        m_awardOneNode = transform.Find("awardInfo_1").gameObject;
        m_awardTwoNode = transform.Find("awardInfo_2").gameObject;
        m_awardThreeNode = transform.Find("awardInfo_3").gameObject;

        m_awardOne = m_awardOneNode.transform.Find("award_1").gameObject.GetComponent<Image>();
        m_awardTwo = m_awardTwoNode.transform.Find("award_2").gameObject.GetComponent<Image>();
        m_awardThree = m_awardThreeNode.transform.Find("award_3").gameObject.GetComponent<Image>();

        m_expProgress = transform.Find("prgressUnderboard/currentProgress").GetComponent<Image>();

        m_awardTextOne = m_awardOne.transform.Find("award_text_1").gameObject.GetComponent<Text>();
        m_awardTextTwo = m_awardTwo.transform.Find("award_text_2").gameObject.GetComponent<Text>();
        m_awardTextThree = m_awardThree.transform.Find("award_text_3").gameObject.GetComponent<Text>();

        m_expValue = transform.Find("expImg/expCount").GetComponent<Text>();
        m_coinValue = transform.Find("passImg/goldImg/coin_value").GetComponent<Text>();
        m_diamondValue = transform.Find("passImg/diamondImg/diamond_value").GetComponent<Text>();

        m_expValuePercent = transform.Find("expImg/expPercent");
        m_coinValuePercent = transform.Find("passImg/goldImg/goldPercent");
        m_diamondValuePercent = transform.Find("passImg/diamondImg/dimondPercent");

        m_expVipValue = m_expValuePercent.Find("vipValue").GetComponent<Text>();
        m_coinVipValue = m_coinValuePercent.Find("vipValue").GetComponent<Text>();
        m_diamondVipValue = m_diamondValuePercent.Find("vipValue").GetComponent<Text>();

        m_levelValue = transform.Find("lvBG/lvNumber").GetComponent<Text>();

        m_returnChoose = transform.Find("exitButtonFirst").GetComponent<Button>();
        m_nextLevel = transform.Find("nextLevel").GetComponent<Button>();

        // The level table is keyed by the adventure level id derived from the current level
        // number, so each of these six lookups repeats that conversion.
        m_awardOneType = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum), "obj_1_type");
        m_awardTwoType = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum), "obj_2_type");
        m_awardThreeType = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum), "obj_3_type");

        m_awardOneValue = level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum), "obj_1_param");
        m_awardTwoValue = level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum), "obj_2_param");
        m_awardThreeValue = level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum), "obj_3_param");

        // Fill fraction before this level's reward is added; for example 40 of 100 experience
        // gives 0.4. The current value is truncated to an int before the division.
        m_curExpPercent = (ObscuredFloat) ((int)(PlayerDataManager.GetInstance().m_playerData.hero_cur_EXP) / (float)(PlayerDataManager.GetInstance().m_playerData.hero_MaxEXP));
        m_expProgress.fillAmount = (float)m_curExpPercent;

        m_success_ScrollZ = transform.Find("sucess_ScrollP/sucess_ScrollZ");

        // Setup order matters here: showMission must fill m_missionArray and m_finishMissionCount
        // before LockLevel saves stars and before the timed effects read the array.
        refreshLevel();

        showMission();
        // showMoney also resets the battle gold counter after reading it, so the count it shows is
        // consumed here.
        showMoney();

        showSucessBoard();
        GameStatistics.SaveLevelData((int)GlobalLevelData.Instance.levelNum);

        LockLevel();
        DataReportManager.instance.DotPointRecord(3);

        //评分系统相关
        LevelEvaluating.Instance.SendLeveltoSDK();

        // For levels 1 to 5 the pass is reported only when the PlayerPrefs record for that level
        // is 2, and the record is then moved to 3 so a later win does not report again; higher
        // levels report every win.
        if ((int)GlobalLevelData.Instance.levelNum <= 5)
        {
            if(PlayerPrefs.GetInt("event_level_record" + GlobalLevelData.Instance.levelNum.ToString(), 0) == 2)
            {
                PlayerPrefs.SetInt("event_level_record" + GlobalLevelData.Instance.levelNum.ToString(), 3);
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), (int)LevelState.PASS);
            }
        }
        else
        {
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), (int)LevelState.PASS);
        }

        
        // Stops the background music before playing the success jingle through this object's audio
        // source.
        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        AudioMusicManager.PlayEffectByID("BG_sucess", this.audio);
        vp_GlobalEvent.Send(EventName.NEXT_LEVEL);
    }

    void showSucessBoard() {
        // Drop items are listed at once; the title effect starts at 0.5 seconds and LevelEnd at
        // 4.5 seconds, counted from this call.
        ShowDropItem();
        TimerUtil.In(0.5f, showTitleEffect);
        TimerUtil.In(4.5f, LevelEnd);
    }

    void showTitleEffect() {
        GameObject effect = transform.gameObject.transform.Find("Amin").gameObject;
        effect.SetActive(true);

        // Mission markers start at 1.0 second after the board opens and sparkles at 1.5 seconds,
        // each chain then stepping every 0.35 seconds.
        TimerUtil.In(0.5f, showMissionEffect);
        TimerUtil.In(1f, showMissionParticleEffect);
    }

    void showMissionParticleEffect() {
        // With no finished missions, index 0 still holds 0, so the lookup is for "awardNode_0" and
        // nothing is shown unless such a child exists.
        string awardNode = "awardNode_" + m_missionArray[m_missionEffectCount - 1];
        Transform node = transform.Find(awardNode);

        if (node) {
            string effPath = awardNode + "/award_" + m_missionArray[m_missionEffectCount - 1] + "/uief_xingxing_award";
            Transform missionEffect = transform.Find(effPath);
            missionEffect.gameObject.SetActive(true);
        }

        // Schedules itself again until the cursor reaches the finished count; for example with two
        // finished missions it runs twice, 0.35 seconds apart.
        if (m_missionEffectCount < this.m_finishMissionCount) {
            m_missionEffectCount++;
            TimerUtil.In(0.35f, showMissionParticleEffect);
        }
    }

    void showMissionEffect() {
        AudioMusicManager.PlayEffectByID("UI_score");

        // Activates the marker for the mission at the cursor, so markers appear only for finished
        // missions, in mission order.
        Transform node = transform.Find("awardNode_" + m_missionArray[m_missionCount - 1]);
        
        if (node) {
            node.gameObject.SetActive(true);
        }

        if (m_missionCount < this.m_finishMissionCount) {
            m_missionCount++;
            TimerUtil.In(0.35f, showMissionEffect);
        }
        else {
            // The experience bar is animated only after the last marker and only while the player
            // is below GameDefine.MaxLevel; at the cap no experience is added here.
            if (PlayerDataManager.GetInstance().GetPlayerLevel() < GameDefine.MaxLevel) {
                TimerUtil.In(0.7f, showProgressEffect);
            }
        }
    }

    void showProgressEffect() {
        // Level experience reward scaled by the VIP bonus; for example a reward of 100 with a 0.2
        // bonus gives 120 before GlobalData.GetExpCount.
        float expAward = MissionInfo.GetMissonAward((int)GlobalLevelData.Instance.levelNum, 2) * (1 + VipManage.GetInstance().GetExpAdd());
        m_extraExp = GlobalData.GetExpCount(expAward);

        ProgressExp();
    }

    /// <summary>
    /// Adds as much of m_extraExp as fits in the current level and sets the bar target. Example
    /// with 40 of 100: extra 30 is below the 60 needed, so 30 is added and the target is 0.7; extra
    /// 80 fills the bar to 1.0, adds 60 and leaves 20 for the next call.
    /// </summary>
    void ProgressExp() {
        HeroData playerData = PlayerDataManager.GetInstance().m_playerData;
        // Player data is read again on each call, so after a level up the start fraction comes
        // from whatever AddExp left in hero_cur_EXP and hero_MaxEXP.
        m_curExpPercent = (ObscuredFloat) ((int)(playerData.hero_cur_EXP) / (float)(playerData.hero_MaxEXP));

        float needExp = (float)(playerData.hero_MaxEXP) - (int)(playerData.hero_cur_EXP);

        if ((float)m_extraExp < needExp) {
            PlayerDataManager.GetInstance().AddExp(m_extraExp);
            m_wiiExpPercent = (ObscuredFloat)((float)m_curExpPercent + (float)(m_extraExp / (float)(playerData.hero_MaxEXP)));
            m_extraExp = 0.0f;
        }
        else {
            m_wiiExpPercent = 1.0f;
            // One level below the cap, the level is set straight to MaxLevel and the leftover
            // experience is dropped instead of being added.
            if (PlayerDataManager.GetInstance().GetPlayerLevel() == GameDefine.MaxLevel - 1) {
                PlayerDataManager.GetInstance().m_playerData.hero_cur_level = GameDefine.MaxLevel;
                m_extraExp = 0.0f;
            }
            else {
                PlayerDataManager.GetInstance().AddExp(needExp);
                m_extraExp = (ObscuredFloat)((float)m_extraExp - needExp);
            }
        }

        // Hands the pass to FixedUpdate, which animates from m_curExpPercent to m_wiiExpPercent.
        m_isStartLv = true;
    }

    void FixedUpdate() {
        if (m_isStartLv) {
            // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so the fill
            // advances by fixed steps.
            m_lvPercentTime += Time.deltaTime;
            m_expProgress.fillAmount = Mathf.Lerp((float)m_curExpPercent, (float)m_wiiExpPercent, (float)m_lvPercentTime / 0.8f);

            // A pass ends once the bar reaches its target and the target differs from the start;
            // only a pass that ended at a full bar counts as a level up.
            if (m_expProgress.fillAmount >= (float)m_wiiExpPercent && (float) m_curExpPercent != (float) m_wiiExpPercent) {
                m_isStartLv = false;
                if ((float)m_wiiExpPercent == 1f) {
                    m_playerLevel++;
                    m_levelValue.text = m_playerLevel.ToString();
                    m_lvPercentTime = 0.0f;
                    // Starts the next pass from the new level with the leftover experience; when
                    // none is left the pass is empty and the popup check below runs.
                    ProgressExp();

                    if (!m_levelUp && (float)m_extraExp == 0.0f) {
                        m_levelUp = true;
                        playerLevel();
                    }
                }
            }
        }
    }

    void playerLevel() {
        if (m_levelUp) {
            // Shows the level-up popup; it runs only from FixedUpdate after m_levelUp has been
            // set.
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LevelUp);
        }
    }

    void LevelEnd() {
        PushManager.Instance.PushPoint("successPush", GlobalLevelData.Instance.levelNum.ToString(), true);
        // Reports the three mission slots; zeros stand for the unfinished ones.
        DataReportManager.instance.GetStars(m_missionArray[0], m_missionArray[1], m_missionArray[2]);

        //添加过关获取的金币(含战斗中拾取的金币)
        float coinAward = (MissionInfo.GetMissonAward((int)GlobalLevelData.Instance.levelNum, 1) + DropItemDataManger.Instance.GetDropRealItemNumByType((int)DropItemDataManger.EN_DropItemType.e_gold)) * (1 + VipManage.GetInstance().GetGoldAdd());
        // Diamonds picked up in battle, times (1 + VIP bonus), truncated to an int; for example 3
        // diamonds with a 0.5 bonus give 4.
        ObscuredInt extraDiamond = (int)((int)DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond) * (float)(ObscuredFloat)(1 + VipManage.GetInstance().GetDiamondAdd()));

        GameDefine.ObjectInfo objInfo = new GameDefine.ObjectInfo();
        objInfo.objectType = GameDefine.EN_ObjectType.ObjectGold;
        // Gold paid here is the level's award plus the battle gold, as showMoney shows it, with the VIP bonus.
        objInfo.objectNum = GlobalData.GetDropCount((int)coinAward);
        // Each reward goes through AddObjectManager with the level-success position type; gold,
        // then diamonds, then one grant per dropped item id.
        AddObjectManager.Instance.AddObjectByObjectInfo(objInfo, (int)AddObjectManager.objPosType.LevelSuccess);

        objInfo = new GameDefine.ObjectInfo();
        objInfo.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
        objInfo.objectNum = GlobalData.GetDropCount((int)extraDiamond);
        AddObjectManager.Instance.AddObjectByObjectInfo(objInfo, (int)AddObjectManager.objPosType.LevelSuccess);

        Dictionary<int, DropItem> items = DropItemDataManger.Instance.GetItems();
        foreach (int dropItem in items.Keys) {
            objInfo = new GameDefine.ObjectInfo();
            objInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            objInfo.objectNum = GlobalData.GetDropCount((int)items[dropItem].itemCount);
            objInfo.objectId = dropItem;
            AddObjectManager.Instance.AddObjectByObjectInfo(objInfo, (int)AddObjectManager.objPosType.LevelSuccess);
        }

        EnableButton();
    }

    void EnableButton() {
        // The return button is always enabled here; the next button only when the current level
        // number is below the saved maximum level count.
        m_returnChoose.interactable = true;

        if (GlobalLevelData.Instance.levelNum < SaveManager.Instance.m_maxLevelCount) {
            m_nextLevel.interactable = true;
        }

        // After the buttons are enabled, these events trigger pending popups and the guide steps
        // for the level-end screen.
        vp_GlobalEvent.Send(EventName.SENDPOP);
        vp_GlobalEvent<int>.Send("GUIDE_START", 53);

        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "levelEnd");
    }

    void showMoney() {
        m_expValue.text = GlobalData.GetExpCount(MissionInfo.GetMissonAward((int)GlobalLevelData.Instance.levelNum, 2)).ToString();

        // Gold shown is the level gold award plus the gold counted during battle, passed through
        // GlobalData.GetDropCount; the counter is reset just after.
        m_coinValue.text = GlobalData.GetDropCount((int)MissionInfo.GetMissonAward((int)GlobalLevelData.Instance.levelNum, 1) + BattleUIManager.Instance.GetGoldNum()).ToString();
        BattleUIManager.Instance.ResetGoldNum();
        m_diamondValue.text = GlobalData.GetDropCount((int)DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond)).ToString();

        // With VIP, each bonus is shown as a percentage, for example a gold bonus of 0.5 as
        // "+50%"; without VIP the three bonus labels are hidden.
        if (VipManage.GetInstance().GetIsBuyVip()) {
            m_expVipValue.text = "+" + VipManage.GetInstance().GetExpAdd() * 100 + "%";
            m_coinVipValue.text = "+" + VipManage.GetInstance().GetGoldAdd() * 100 + "%";
            m_diamondVipValue.text = "+" + VipManage.GetInstance().GetDiamondAdd() * 100 + "%";
        }
        else {
            m_expValuePercent.gameObject.SetActive(false);
            m_coinValuePercent.gameObject.SetActive(false);
            m_diamondValuePercent.gameObject.SetActive(false);
        }
    }

    void showMission() {
        // Each finished mission writes its number into the next free slot, so missions 1 and 3
        // finished give [1, 3, 0] and a count of 2.
        if (MissionInfo.isFinishMission((int)m_awardOneType, m_awardOneValue)) {
            m_missionArray[m_finishMissionCount] = 1;
            m_finishMissionCount++;
        }

        if (MissionInfo.isFinishMission((int)m_awardTwoType, m_awardTwoValue)) {
            m_missionArray[m_finishMissionCount] = 2;
            m_finishMissionCount++;
        }

        if (MissionInfo.isFinishMission((int)m_awardThreeType, m_awardThreeValue)) {
            m_missionArray[m_finishMissionCount] = 3;
            m_finishMissionCount++;
        }

        // Mission texts are shown for all three missions, finished or not.
        m_awardTextOne.text = MissionInfo.GetMissionInfo((int)GlobalLevelData.Instance.levelNum, 1);
        m_awardTextTwo.text = MissionInfo.GetMissionInfo((int)GlobalLevelData.Instance.levelNum, 2);
        m_awardTextThree.text = MissionInfo.GetMissionInfo((int)GlobalLevelData.Instance.levelNum, 3);
    }

    void ShowDropItem() {

        Dictionary<int, DropItem> dropItems = DropItemDataManger.Instance.GetItems();

        // One prefab entry per dropped item id, parented under the scroll content, with its icon,
        // frame, table name and count.
        foreach (int item in dropItems.Keys) {
            GameObject dropItem = Instantiate(Resources.Load("common/SucDropItem")) as GameObject;
            dropItem.transform.SetParent(m_success_ScrollZ);
            dropItem.transform.localScale = Vector3.one;

            Sprite itemIcon = IconManager.Instance.GetSpriteOfItemByItemId(item);
            Image iconImg = dropItem.transform.Find("icon").GetComponent<Image>();
            iconImg.sprite = itemIcon;

            Sprite boardIcon = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, item);
            Image iconBgImg = dropItem.transform.Find("iconbg").GetComponent<Image>();
            iconBgImg.sprite = boardIcon;

            Text itemStr = dropItem.transform.Find("name").GetComponent<Text>();

            string itemName = items.Instance().getById(item.ToString(), "items_name");
            itemStr.text = itemName;

            int dropCount = GlobalData.GetDropCount((int)dropItems[item].itemCount);
            Text itemNum = dropItem.transform.Find("num").GetComponent<Text>();
            itemNum.text = dropCount.ToString();
        }
        (m_success_ScrollZ.transform).GetComponent<RectTransform>().sizeDelta = new Vector2(dropItems.Count * 100, 120);
    }

    void refreshLevel() {
        // The shown level comes from P_playerData.m_level and is then raised by one in FixedUpdate
        // for each full bar.
        m_playerLevel = (int)(PlayerDataManager.GetInstance().P_playerData.m_level);
        m_levelValue.text = m_playerLevel.ToString();
    }

    void LockLevel() {
        // A level in status 1 is moved to status 2 and its number is recorded: levels up to 20 in
        // m_level_no_s, higher ones in m_level_no_d with 20 subtracted, so level 23 stores 3.
        if ((int)SaveManager.Instance.loadLevelStatusForLevel((GlobalLevelData.Instance.levelNum))==1) {
            SaveManager.Instance.saveLevelStatus((GlobalLevelData.Instance.levelNum), 2);
            if (GlobalLevelData.Instance.levelNum <= 20) {
                PlayerDataManager.GetInstance().P_gameData.m_level_no_s = GlobalLevelData.Instance.levelNum;
            }
            else {
                PlayerDataManager.GetInstance().P_gameData.m_level_no_d = GlobalLevelData.Instance.levelNum - 20;
            }
        }

        // Stars are written when the stored count is not above this run's finished missions, so a
        // rerun with fewer stars keeps the old count.
        if (SaveManager.Instance.loadLevelStarForLevel(GlobalLevelData.Instance.levelNum) <= m_finishMissionCount) {
            SaveManager.Instance.saveLevelStar(GlobalLevelData.Instance.levelNum, m_finishMissionCount);
        }

        // Checks the level's three unlock slots; a slot of type 1 names a level id in its param,
        // and that level goes from status 0 to 1, leaving any higher status alone.
        for (int i = 1; i <= 3; i++) {
            int temp = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum), "unlock_" + i + "_type");
            if (temp == 1) {
            int unlockId = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum), "unlock_" + i + "_param");

                if ((int)SaveManager.Instance.loadLevelStatusForLevel(unlockId)==0) {
                    SaveManager.Instance.saveLevelStatus(unlockId, 1);
                }
            }
        }

        //内容涉及解锁无人机，所以写特殊判定

        if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(15) && SaveManager.Instance.CurDrone() != 0 && (!SaveManager.Instance.HaveDrone(101))) {
            // When level 15 of the second mode group is unlocked and drone 101 is not owned, the
            // player is given a first drone by one of two paths, chosen by whether CurDrone is
            // zero.
            SaveManager.Instance.UnlockFirstDrone();
        }
        else if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(15) && SaveManager.Instance.CurDrone() == 0 && (!SaveManager.Instance.HaveDrone(101))) {
            SaveManager.Instance.IntializeDrone(101);
        }
    }

    public void ExitButton() {
        // Clears the battle flag and sends the guide-finish event with step 14.
        EnterChoose.m_isBattle = false;
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 14);
    }

    public void nextLevelButton() {

    }
}
