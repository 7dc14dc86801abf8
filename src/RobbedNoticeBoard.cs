/*
 * Shows a notice listing unviewed raid records and destroys itself when closed. Listeners are
 * added on enable and removed on disable, so the board fills its text only while it is active and
 * gets the record list through the global event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using pvp;

/// <summary>
/// 基地被掠夺提示板：进入基地时有未查看的被掠夺记录（robstate 0），BaseUI 弹出本板并发送
/// BASE_ROBBED_NOTICE；列出这些记录被抢走的金币、钻石与荣誉，关闭时销毁自身。
/// </summary>
public class RobbedNoticeBoard : MonoBehaviour
{
    private Text m_logText;
    private Button m_closeButton;

    private void Awake()
    {
        m_logText = transform.Find("Board/LogText").GetComponent<Text>();
        m_closeButton = transform.Find("Board/CloseButton").GetComponent<Button>();
    }

    private void OnEnable()
    {
        m_closeButton.onClick.AddListener(Close);
        vp_GlobalEvent<List<RobBaseInfo>>.Register(EventName.BASE_ROBBED_NOTICE, Refresh);
    }

    private void OnDisable()
    {
        // RemoveAllListeners also drops any listener that other code attached to this button.
        m_closeButton.onClick.RemoveAllListeners();
        vp_GlobalEvent<List<RobBaseInfo>>.Unregister(EventName.BASE_ROBBED_NOTICE, Refresh);
    }

    private void Refresh(List<RobBaseInfo> _robber)
    {
        string log = string.Empty;
        for (int i = 0; i < _robber.Count; i++)
        {
            // Records with any other robstate are skipped, and if none match, the text is set to
            // empty.
            if (_robber[i].robstate == 0)
            {
                log += string.Format("基地被掠夺：金币{0} 钻石{1} 荣誉{2}\n", _robber[i].gold, _robber[i].diamond, _robber[i].honor);
            }
        }
        m_logText.text = log;
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
