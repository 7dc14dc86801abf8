/*
 * Pauses the game once, when the attached boss falls below half its maximum health, and shows a
 * tip panel. Pressing the panel's button resumes play, sends SENDGUIDEAWARD and destroys the
 * panel; SENDPOP opens the VIP popup while this component exists.
 */
using ai.behavible;
using UnityEngine;
using UnityEngine.UI;

public class Level15BoosAk : MonoBehaviour
{
    private EnemyModel m_model;
    private bool m_ak;
    private GameObject m_guid;
    private Text m_text;
    private Button m_bu;

    void Awake()
    {
        m_model = GetComponent<EnemyModel>();
        m_guid = Instantiate(Resources.Load("common/TipCanvas")) as GameObject;
        m_guid.SetActive(false);
        m_text = m_guid.transform.Find("TipButton/systemBoard/boardText").GetComponent<Text>();
        m_bu = m_guid.transform.Find("TipButton").GetComponent<Button>();
        m_bu.onClick.AddListener(SendGun);
        vp_GlobalEvent.Register(EventName.SENDPOP, SendPop);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.SENDPOP, SendPop);
    }

    void SendPop()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip, true);
    }

    void LateUpdate()
    {
        // m_ak makes the tip fire only once; with 1000 maximum health it opens when current health
        // first drops under 500.
        if(m_ak) {return;}
        if ((float)m_model.Enemy_CurrentHp < 0.5f*m_model.enemy_HP)
        {
            PauseGameManager.Instance().PauseGame();
            m_text.text = "BOSS太强，体验下M4A1吧！";
            m_guid.SetActive(true);
            m_ak = true;
        }
    }

    void SendGun()
    {
        PauseGameManager.Instance().ResumeGame();
        vp_GlobalEvent<int, int, int>.Send(EventName.SENDGUIDEAWARD, 1, 2, 1);
        m_bu.onClick.RemoveListener(SendGun);
        Destroy(m_guid);
    }
}
