using UnityEngine;

/// <summary>
/// 无尽模式界面(排行榜): 菜单的无尽按钮打开(MainFunc.m_rankCanvas), 开始按钮进入无尽战斗.
/// </summary>
public class RankCanvas : MonoBehaviour
{
    /// <summary>
    /// 开始无尽: 从第一波开始, 经 loading 进入无尽场景
    /// </summary>
    public void StartGame()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Infinite);
        GlobalLevelData.Instance.SetScrollLevelCount(0);
        DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 6);
        Application.LoadLevel("loading");
    }
}
