/*
 * Drives one level button on the adventure map. RefreshData converts the level's zero-based index
 * to a level number, picks a locked, normal, hard or hell icon by the level's mode and number,
 * turns clicking off while the level is locked and shows stars once it is finished. A click plays
 * a sound, moves the map's marker to this button, stores the level as the current one and
 * broadcasts REFRESH_LEVEL so the level-detail panel updates.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class AdventureMapLevel : MonoBehaviour {
    private Button m_button;
    private Image m_image;
    private GameObject m_numImage;
    private GameObject m_bossImage;
    private GameObject m_starBG;
    private GameObject[] m_stars;

    public ObscuredInt m_levelNum = 0;

    /// <summary>
    /// Each star is found at starUnderboard_N/star_N, so i = 0 gives "starUnderboard_1/star_1".
    /// </summary>
    private void Awake() {
        m_button = transform.GetComponent(typeof(Button)) as Button;
        m_image = transform.GetComponent(typeof(Image)) as Image;
        m_numImage = transform.Find("NumImage").gameObject;
        m_bossImage = transform.Find("BossImage").gameObject;
        m_starBG = transform.Find("StarBG").gameObject;

        m_stars = new GameObject[3];
        string strStarNum = string.Empty;
        for (int i = 0; i < m_stars.Length; i++) {
            strStarNum = string.Format("starUnderboard_{0}/star_{0}", i + 1);
            m_stars[i] = m_starBG.transform.Find(strStarNum).gameObject;
        }

        m_button.onClick.AddListener(ChooseLevel);
    }

    private void OnDestory() {
        m_button.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="_data">数据信息,该关卡号,该关卡状态,星星数量</param>
    public void RefreshData(AdventureUIManager.MapLevelData _data) {
        // Also covers being refreshed before Awake has ever run.
        if (m_image == null) {   // after scene restore
            Awake();
        }

        // The data index is zero-based and the level number one-based, so index 7 becomes level 8.
        m_levelNum = _data.level + 1;

        var mode = (GameModeManager.E_MODE) AdventureUIManager.GetLevelModeById(_data.level + 1);

        // Statuses other than these three leave the previous sprite in place.
        switch (_data.status) {
            case AdventureUIManager.LevelStatus.lock_level:
                m_image.sprite = mode == GameModeManager.E_MODE.BOSS
                        ? AdventureUIManager.BossLockIcon
                        : AdventureUIManager.LockIcon;
                break;
            case AdventureUIManager.LevelStatus.unlock_level:
            case AdventureUIManager.LevelStatus.finish:
                m_image.sprite = ModeImage(m_levelNum, mode);
                break;
        }

        m_button.interactable = (_data.status != AdventureUIManager.LevelStatus.lock_level);

        m_numImage.SetActive(mode != GameModeManager.E_MODE.BOSS);
        m_bossImage.SetActive(mode == GameModeManager.E_MODE.BOSS);

        // Resizes the image to the new sprite, since locked, boss and normal icons can differ in
        // size.
        m_image.SetNativeSize();

        m_starBG.SetActive(false);
        // Stars appear only on finished levels; unlocked but unplayed levels show no star board.
        if (_data.status == AdventureUIManager.LevelStatus.finish) {
            m_starBG.SetActive(true);
            ShowStar(_data.star);
        }
    }

    private Sprite ModeImage(int _level, GameModeManager.E_MODE _mode) {
        // The tier limits are inclusive: a level equal to HardStartIndex still gets the normal
        // icon, and one equal to HellStartIndex gets the hard icon.
        if (_level <= AdventureUIManager.HardStartIndex) {
            return _mode == GameModeManager.E_MODE.BOSS
                        ? AdventureUIManager.NormalBossIcon
                        : AdventureUIManager.NormalIcon;
        }

        if (_level <= AdventureUIManager.HellStartIndex) {
            return _mode == GameModeManager.E_MODE.BOSS
                        ? AdventureUIManager.HardBossIcon
                        : AdventureUIManager.HardIcon;
        }

        return _mode == GameModeManager.E_MODE.BOSS
                        ? AdventureUIManager.HellBossIcon
                        : AdventureUIManager.HellIcon;
    }

    /// <summary>
    /// 显示星星
    /// </summary>
    /// <param name="starCount">Star count.</param>
    private void ShowStar(ObscuredInt starCount) {
        // Clears all three stars first so a smaller count removes stars left from a previous
        // refresh. starCount must be at most 3, and 0 or less shows none.
        for (int i = 0; i < m_stars.Length; i++) {
            m_stars[i].SetActive(false);
        }

        for (int i = 0; i < starCount; i++) {
            m_stars[i].SetActive(true);
        }
    }

    /// <summary>
    /// 按键事件
    /// </summary>
    private void ChooseLevel() {
        if (m_levelNum == 1) {
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "level_1");
        }

        AudioMusicManager.PlayEffectByID("UI_button");

        // Maps the level number to its button index on a five-level page: level 7 gives 1, and
        // level 10 gives 10 % 5 - 1 = -1, which becomes 4.
        int iPosY = m_levelNum % 5 - 1;
        if (iPosY == -1) {
            iPosY = 4;
        }

        // The button sits at level/level_N under the map panel, so its grandparent is the panel
        // that shows the marker.
        vp_TargetEvent<ObscuredInt>.Send(transform.parent.parent.transform, EventName.SHOW_MAP_EFFECT, iPosY, vp_TargetEventOptions.DontRequireReceiver);
        // The level is stored globally before the broadcast, so REFRESH_LEVEL handlers see it as
        // current.
        GlobalLevelData.Instance.levelNum = m_levelNum;
        vp_GlobalEvent<ObscuredInt>.Send(EventName.REFRESH_LEVEL, m_levelNum);
    }
}
