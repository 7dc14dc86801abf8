/*
 * Shows one chapter page of the adventure map: its title art, background, the five level buttons
 * placed per chapter, the page's connecting lines and a marker over the selected level.
 * InitiateMap must run first, because it caches the child objects that every other method uses and
 * registers the marker events that OnDestroy removes. RefreshMapData then fills the page from
 * MapDataManager and passes each level's data on to its AdventureMapLevel. Move and ChangePos
 * slide this panel one map width in a tween and keep its slot m_pos within -1..1, wrapping it to
 * the far side when it passes the edge.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AdventureMapData : MonoBehaviour {
    /// <summary>
    /// Always five entries, from children level/level_1 to level/level_5. Index i matches m_data[i]
    /// and the i-th position in a chapter's level_Pos.
    /// </summary>
    private Transform[] m_level; // 每个关卡位置

    /// <summary>
    /// Slot of this panel in the sliding row: 0 is the visible centre, and 1 and -1 are the
    /// neighbouring sides.
    /// </summary>
    public ObscuredInt m_pos = 0; // 地图位置

    private GameObject m_lockImage; // 锁图片
    private GameObject m_ef;

    private Text m_mapTitleText;
    private Image m_mapTitle;
    private Image m_map;
    /// <summary>
    /// Eight line objects, line1 to line8, one per chapter page; only the current page's group is
    /// shown.
    /// </summary>
    private GameObject[] m_lineGroups;

    private AdventureMapLevel[] m_data;

    private void OnDestroy() {
        vp_TargetEvent<ObscuredInt>.Unregister(transform, EventName.SHOW_MAP_EFFECT, ShowEffect);
        vp_GlobalEvent.Unregister(EventName.HIDE_MAP_EFFECT, HideEffect);
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    private void RegisterEvents() {
        vp_TargetEvent<ObscuredInt>.Register(transform, EventName.SHOW_MAP_EFFECT, ShowEffect);
        vp_GlobalEvent.Register(EventName.HIDE_MAP_EFFECT, HideEffect);
    }

    /// <summary>
    /// 初始化关卡
    /// </summary>
    public void InitiateMap() {
        // Registers the marker events here rather than in OnEnable, so calling InitiateMap twice
        // would register the handlers twice.
        RegisterEvents();

        string level_str = string.Empty;
        m_level = new Transform[5];
        m_data = new AdventureMapLevel[5];
        for (int i = 0; i < m_level.Length; i++) {
            level_str = string.Format("level/level_{0}", i + 1);
            m_level[i] = transform.Find(level_str).transform;
            m_data[i] = m_level[i].GetComponent(typeof(AdventureMapLevel)) as AdventureMapLevel;
        }
        m_mapTitleText = transform.Find("mapBoard/mapTitleText").GetComponent(typeof(Text)) as Text;
        m_mapTitle = transform.Find("mapBoard/mapTitle").GetComponent(typeof(Image)) as Image;
        m_map = transform.Find("map").GetComponent(typeof(Image)) as Image;

        m_lockImage = transform.Find("lockImage").gameObject;
        m_lockImage.SetActive(false);

        m_ef = transform.Find("level/ef_amin_node").gameObject;
        m_ef.SetActive(false);

        m_lineGroups = new GameObject[8];
        for (int i = 0; i < m_lineGroups.Length; i++) {
            level_str = string.Format("line{0}", i + 1);
            m_lineGroups[i] = transform.Find(level_str).gameObject;
            m_lineGroups[i].SetActive(false);
        }
    }

    /// <summary>
    /// 刷新地图数据
    /// </summary>
    /// <param name="_curPageNum">页数</param>
    /// <param name="_data">当前章节关卡</param>
    public void RefreshMapData(ObscuredInt _curPageNum, List<AdventureUIManager.MapLevelData> _data) {
        // Any page outside 0..MaxPageNum clears and hides the panel. Pages inside the range are
        // also used to index m_lineGroups, so only pages 0 to 7 have a line group.
        if (_curPageNum >= 0 && _curPageNum <= AdventureUIManager.MaxPageNum) {
            // Hides every group first so only the current page's lines end up visible.
            for (int i = 0; i < m_lineGroups.Length; i++) {
                m_lineGroups[i].SetActive(false);
            }

            gameObject.SetActive(true);

            string str = string.Empty;

            //刷新章节图
            str = string.Format("AdventureUI/{0}",MapDataManager.Instance.allMap[_curPageNum].map_title_image);
            m_mapTitle.sprite = IconManager.Instance.GetSpriteByImgName(str);
            //刷新章节地图
            str = string.Format("AdventureUI/{0}",MapDataManager.Instance.allMap[_curPageNum].map_image);
            m_map.sprite = IconManager.Instance.GetSpriteByImgName(str);
            //刷新章节标题
            m_mapTitleText.text = MapDataManager.Instance.allMap[_curPageNum].chapter_title;

            for (int i = 0; i < m_level.Length; i++) {
                // Each chapter has its own layout, so the level buttons are moved to that
                // chapter's positions; level_Pos needs at least five entries.
                m_level[i].localPosition = MapDataManager.Instance.allMap[_curPageNum].level_Pos[i];
            }

            m_lockImage.SetActive(false);
            m_lineGroups[_curPageNum].SetActive(true);
            // The lock overlay depends only on the first level of the page, so a page whose first
            // level is locked shows as a locked chapter.
            if (_data[0].status == AdventureUIManager.LevelStatus.lock_level) {
                m_lockImage.SetActive(true);
            }

            // _data must hold at least five entries, one per button. If the first cached component
            // reads as null, for example after it was destroyed, all five are looked up again
            // before use.
            for (int i = 0; i < 5; ++i) {
                if (m_data[0] == null) {
                    for (int j = 0; j < 5; j++) {
                        str = string.Format("level/level_{0}", j + 1);
                        m_data[j] = transform.Find(str).GetComponent(typeof(AdventureMapLevel)) as AdventureMapLevel;
                    }
                }
                m_data[i].RefreshData(_data[i]);
            }
        } else {
            ClearMap();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 清除地图
    /// </summary>
    public void ClearMap() {
        for (int i = 0; i < m_level.Length; i++) {
            m_level[i].localPosition = new Vector3(0, 0, 0);
        }

        m_lockImage.SetActive(false);
        for (int i = 0; i < m_lineGroups.Length; i++) {
            m_lineGroups[i].SetActive(false);
        }
    }

    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="_left">If set to <c>true</c> left.</param>
    public void Move(ObscuredBool _left) {
        // The selection marker is hidden as soon as the panel starts moving.
        m_ef.SetActive(false);
        // The slot moves up when sliding left and wraps around. From 1, sliding left gives 2,
        // which becomes -1; from -1, sliding right gives -2, which becomes 1.
        m_pos = _left ? m_pos + 1 : m_pos - 1;
        if (m_pos == -2) {
            m_pos = 1;
        }
        if (m_pos == 2) {
            m_pos = -1;
        }

        // Only the panel that lands in the centre asks the adventure menu to refresh its level UI.
        if (m_pos == 0) {
            vp_TargetEvent.Send(MainFunc.m_adventureMenu.transform, EventName.REFRESH_LEVELUI,
                                vp_TargetEventOptions.DontRequireReceiver);
        }

        if (_left) {
            // The tween moves x by one MapWidth over MapSpeed, and ChangePos runs only after it
            // completes.
            transform.DOLocalMoveX(
                transform.localPosition.x +
                AdventureUIManager.MapWidth,
                AdventureUIManager.MapSpeed).
                OnComplete(ChangePos);
        } else {
            transform.DOLocalMoveX(
                transform.localPosition.x -
                AdventureUIManager.MapWidth,
                AdventureUIManager.MapSpeed).
                OnComplete(ChangePos);
        }
    }

    /// <summary>
    /// 改方位
    /// </summary>
    public void ChangePos() {

        // A panel that ends at a side slot is snapped to exactly plus or minus MapVec. This also
        // sends a wrapped panel from one edge to the other; the centre panel stays where its tween
        // ended.
        if (m_pos == 1) {
            ((RectTransform)transform).anchoredPosition3D = Vector3.zero + AdventureUIManager.MapVec;
        }
        if (m_pos == -1) {
            ((RectTransform)transform).anchoredPosition3D = Vector3.zero - AdventureUIManager.MapVec;
        }

        // Sent after every finished slide so the adventure menu can enable its buttons again.
        vp_TargetEvent<ObscuredBool>.Send(
            MainFunc.m_adventureMenu.transform,
            EventName.UNLOCK_BUTTON,
            true,
            vp_TargetEventOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 显示找点和定点
    /// </summary>
    private void ShowEffect(ObscuredInt _num) {
        m_ef.SetActive(true);
        // _num is a button index from 0 to 4, sent by the clicked level, so the marker sits on
        // that button.
        Vector3 startPosVec = m_level[_num].localPosition;

        m_ef.transform.localPosition =startPosVec;
    }

    private void HideEffect() {
        m_ef.SetActive(false);
    }
}
