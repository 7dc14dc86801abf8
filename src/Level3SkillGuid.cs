/*
 * Shows a paused guide panel around a joystick skill button when GUIDSKILL names that button, and
 * puts everything back when RELEASSKILL arrives. GuidSkill must run before SendSkill, since
 * SendSkill uses the button and parent it stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level3SkillGuid : MonoBehaviour
{
    private GameObject m_guid;
    private Transform m_guidsys;
    private Text m_text;
    private Transform m_oldp;
    private Transform m_b;

    void Awake()
    {
        m_guid = Instantiate(Resources.Load("battleui/GuideCanvas")) as GameObject;
        m_guidsys = m_guid.transform.Find("guideSystem");
        m_guid.SetActive(false);
        m_text = m_guid.transform.Find("guideSystem/normalSmallBoard_4/boardText").GetComponent<Text>();
        vp_GlobalEvent<string>.Register(EventName.GUIDSKILL, GuidSkill);
        vp_GlobalEvent.Register(EventName.RELEASSKILL, SendSkill);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.RELEASSKILL, SendSkill);
        vp_GlobalEvent<string>.Unregister(EventName.GUIDSKILL, GuidSkill);
    }

   void GuidSkill(string s)
    {
        GameObject m = GameObject.Find("joyStickControl");
        Transform t = m.transform.Find(s);
        t.gameObject.SetActive(true);
        m_b = t;
        PauseGameManager.Instance().PauseGame();
        m_oldp = t.parent;
        // The button moves under guideSystem with its local position, rotation and scale kept;
        // SendSkill moves it back to m_oldp the same way.
        t.SetParent(m_guidsys, false);
        m_text.text = "体验下全屏轰炸吧！";
        m_guid.SetActive(true);
    }

    void SendSkill()
    {
        m_b.SetParent(m_oldp, false);
        PauseGameManager.Instance().ResumeGame();
        Destroy(m_guid);
    }
}
