/*
 * Adventure level select. Three map pages sit at relative positions -1, 0 and +1 around m_curPage,
 * and RefreshMaps fills each one with its chapter. ShowPageInfo picks the level to show, stores it
 * in GlobalLevelData.levelNum and updates the info panel, and StartBattle later reads that same
 * value. m_isMoving blocks page turns until an UNLOCK_BUTTON event with true clears it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 冒险模式选关界面：三张地图页（上一章、本章、下一章）左右滑动翻章，右侧关卡详情（AdventureInfoUI）。
/// 点关卡显示详情；章节第一关未解锁时显示锁定说明；开始按钮进入选道具，再进入战斗。
/// </summary>
public class AdventureUI : MonoBehaviour
{
    private AdventureMapData[] m_maps;
    private AdventureInfoUI m_info;
    private ObscuredInt m_curPage = 0;   //当前章节页（从 0 开始）
    private bool m_isMoving = false;     //翻页动画中
    private bool m_isInit = false;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Runs only once, because ChooseLevelFromOutside may be called before Awake has run.
    /// </summary>
    void Init()
    {
        if (m_isInit)
        {
            return;
        }
        m_isInit = true;
        m_maps = new AdventureMapData[3];
        for (int i = 0; i < m_maps.Length; i++)
        {
            m_maps[i] = transform.Find("Map/map" + (i + 1)).GetComponent<AdventureMapData>();
            // Maps 1, 2 and 3 start at positions -1, 0 and 1, meaning previous, current and next
            // chapter.
            m_maps[i].m_pos = i - 1;
            m_maps[i].InitiateMap();
        }
        m_info = transform.Find("AdventureInfo").GetComponent<AdventureInfoUI>();
        transform.Find("LeftButton").GetComponent<Button>().onClick.AddListener(() => TurnPage(-1));
        transform.Find("RightButton").GetComponent<Button>().onClick.AddListener(() => TurnPage(1));
        transform.Find("AdventureInfo/battleStart").GetComponent<Button>().onClick.AddListener(OpenItemChoose);
        transform.Find("AdventureInfo/itemBattleButton").GetComponent<Button>().onClick.AddListener(StartBattle);
        transform.Find("AdventureInfo/BackBtn").GetComponent<Button>().onClick.AddListener(m_info.backFormLevel);

        // Both handlers are removed again in OnDestroy; refresh can be triggered from elsewhere
        // through REFRESH_LEVELUI.
        vp_TargetEvent.Register(transform, EventName.REFRESH_LEVELUI, RefreshMaps);
        vp_TargetEvent<ObscuredBool>.Register(transform, EventName.UNLOCK_BUTTON, UnlockButton);
    }

    void OnDestroy()
    {
        vp_TargetEvent.Unregister(transform, EventName.REFRESH_LEVELUI, RefreshMaps);
        vp_TargetEvent<ObscuredBool>.Unregister(transform, EventName.UNLOCK_BUTTON, UnlockButton);
    }

    void Start()
    {
        int levelNum = GlobalLevelData.Instance.levelNum;
        if (levelNum <= 0)
        {
            // When no level was chosen before, it falls back to the highest saved level.
            levelNum = SaveManager.Instance.GetMaxLevel();
        }
        ChooseLevelFromOutside(levelNum);
    }

    /// <summary>
    /// 直接跳到关卡 levelNum（从 1 开始）所在的章节并选中它。
    /// </summary>
    public void ChooseLevelFromOutside(int levelNum)
    {
        Init();
        // GetLevelPageEx is 1-based, so 1 is subtracted, and the result is clamped to the range
        // 0..MaxPageNum.
        m_curPage = Mathf.Clamp(GlobalLevelData.Instance.GetLevelPageEx(levelNum) - 1, 0, AdventureUIManager.MaxPageNum);
        for (int i = 0; i < m_maps.Length; i++)
        {
            m_maps[i].m_pos = i - 1;
            ((RectTransform)m_maps[i].transform).anchoredPosition3D = AdventureUIManager.MapVec * (i - 1);
        }
        m_isMoving = false;
        RefreshMaps();
        ShowPageInfo(levelNum);
    }

    /// <summary>
    /// 翻页：dir 为 1 下一章，-1 上一章。
    /// </summary>
    public void TurnPage(int dir)
    {
        int page = m_curPage + dir;
        // Ignores clicks during an animation and turns past the first or last chapter.
        if (m_isMoving || page < 0 || page > AdventureUIManager.MaxPageNum)
        {
            return;
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        // Stays true until UnlockButton gets true, presumably after the maps finish moving.
        m_isMoving = true;
        m_curPage = page;
        for (int i = 0; i < m_maps.Length; i++)
        {
            m_maps[i].Move(dir < 0);
        }
        // Shows the new chapter's first level; with five levels per page, page 2 gives level 11.
        ShowPageInfo(page * AdventureUIManager.LEVEL_PER_PAGE + 1);
    }

    /// <summary>
    /// 三张地图按各自位置显示上一章、本章、下一章。
    /// </summary>
    private void RefreshMaps()
    {
        for (int i = 0; i < m_maps.Length; i++)
        {
            // At the ends the side pages fall outside the range; on page 0 the left map asks for
            // page -1.
            int page = m_curPage + m_maps[i].m_pos;
            m_maps[i].RefreshMapData(page, AdventureUIManager.GetPageData(page));
        }
    }

    private void UnlockButton(ObscuredBool unlock)
    {
        // true unlocks turning, and false blocks it.
        m_isMoving = !unlock;
    }

    /// <summary>
    /// 章节第一关未解锁时显示锁定说明，否则选中关卡 levelNum。
    /// </summary>
    private void ShowPageInfo(int levelNum)
    {
        int page = GlobalLevelData.Instance.GetLevelPageEx(levelNum) - 1;
        bool isLock = AdventureUIManager.GetPageData(page)[0].status == AdventureUIManager.LevelStatus.lock_level;
        // When the chapter is open but the level's saved status is 0, the selection falls back to
        // the chapter's first level.
        if (!isLock && SaveManager.Instance.loadLevelStatusForLevel(levelNum) == 0)
        {
            levelNum = page * AdventureUIManager.LEVEL_PER_PAGE + 1;
        }
        // StartBattle later reads this value.
        GlobalLevelData.Instance.levelNum = levelNum;
        m_info.RefreshInfo(levelNum, isLock, page + 1);
        if (!isLock)
        {
            AdventureMapData center = CenterMap();
            if (center != null)
            {
                // Sends the level's slot within the page; with five per page, level 12 gives slot
                // 1.
                vp_TargetEvent<ObscuredInt>.Send(center.transform, EventName.SHOW_MAP_EFFECT,
                    (levelNum - 1) % AdventureUIManager.LEVEL_PER_PAGE, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
        else
        {
            // A locked chapter hides the map highlight through a global event, not on the center
            // map.
            vp_GlobalEvent.Send(EventName.HIDE_MAP_EFFECT);
        }
    }

    private AdventureMapData CenterMap()
    {
        for (int i = 0; i < m_maps.Length; i++)
        {
            if (m_maps[i].m_pos == 0)
            {
                return m_maps[i];
            }
        }
        // Returns null only when no map has position 0.
        return null;
    }

    /// <summary>
    /// 开始按钮：关卡详情换成选道具。
    /// </summary>
    private void OpenItemChoose()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", GuideConst.BtnBattleStart);
        // Hides the info and unlock panels and shows item choice with its battle button.
        transform.Find("AdventureInfo/info").gameObject.SetActive(false);
        transform.Find("AdventureInfo/unlockInfo").gameObject.SetActive(false);
        transform.Find("AdventureInfo/itemChoose").gameObject.SetActive(true);
        transform.Find("AdventureInfo/itemBattleButton").gameObject.SetActive(true);
    }

    /// <summary>
    /// 进入战斗：花掉关卡的体力（不够则不进），冒险模式、当前关卡，经读条场景进入关卡场景。
    /// </summary>
    private void StartBattle()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", GuideConst.BtnItemBattleButton);
        int needNum = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(GlobalLevelData.Instance.levelNum), "energy");
        // A negative energy value in the table counts as 0; when UseEnergy fails, the player stays
        // on this screen.
        if (!EnergyMgr.Instance.UseEnergy(Mathf.Max(needNum, 0), "进入关卡"))
        {
            return;
        }
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
        // 关卡进入打点(6); 前5关只记第一次进入: event_level_record 0 -> 1, 进入战斗场景后记 8 (1 -> 2)
        int levelNum = GlobalLevelData.Instance.levelNum;
        // Levels above 5 log each entry. Levels 1 to 5 log only while their PlayerPrefs flag is 0,
        // and the flag is set to 1 at that point, so a repeat entry does not log again.
        if (levelNum > 5 || PlayerPrefs.GetInt("event_level_record" + levelNum, 0) == 0)
        {
            if (levelNum <= 5) PlayerPrefs.SetInt("event_level_record" + levelNum, 1);
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 6);
        }
        // The mode and level are set before the loading scene starts.
        Application.LoadLevel("loading");
    }
}
