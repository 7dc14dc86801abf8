/*
 * Builds the log text from BaseManager's RobberData and RobListData whenever the panel is enabled,
 * with robbery records first and then possible targets, one per line.
 */
using UnityEngine;
using UnityEngine.UI;
using pvp;

/// <summary>
/// 基地日志面板（BaseUI 的 Panel/LogPanel）：列出基地被掠夺的记录与可掠夺的对手；
/// 有未处理的被掠夺提示时隐藏基地标志。
/// </summary>
public class BaseRob : MonoBehaviour
{
    private Text m_logText = null;
    private GameObject m_logo = null;

    private void Awake()
    {
        m_logText = transform.Find("LogText").GetComponent<Text>();
        m_logo = transform.Find("Logo").gameObject;
    }

    private void OnEnable()
    {
        // Rebuilt on every enable, so the text shows the shared lists as they are at that moment.
        RefreshLog();
    }

    public void RefreshLog()
    {
        string log = string.Empty;
        for (int i = 0; i < BaseManager.Instance.RobberData.Count; i++)
        {
            RobBaseInfo info = BaseManager.Instance.RobberData[i];
            log += string.Format("基地被掠夺：金币{0} 钻石{1} 荣誉{2}\n", info.gold, info.diamond, info.honor);
        }
        for (int i = 0; i < BaseManager.Instance.RobListData.Count; i++)
        {
            UserInfo user = BaseManager.Instance.RobListData[i];
            log += string.Format("可掠夺：{0} 积分{1}\n", user.name, user.score);
        }
        m_logText.text = log;
    }

    public void ClearLog()
    {
        m_logText.text = string.Empty;
    }

    public void SwitchLogoState(bool _show)
    {
        // BaseUI 在本面板的 Awake 之前调用（BaseUI.OnEnable）
        if (m_logo == null)
            Awake();
        m_logo.SetActive(_show);
    }
}
