/*
 * Shows the win or lose panel, then after two real-time seconds hides itself and opens the
 * PVE-over popup.
 */
using UnityEngine;

public class PveEndBoard : MonoBehaviour
{
    private GameObject m_success;
    private GameObject m_fail;
    private bool m_startCount;
    private float m_countTime;

    private void Awake()
    {
        m_success = transform.Find("Success").gameObject;
        m_fail = transform.Find("Fail").gameObject;
    }

    public void Init(bool _isVictory)
    {
        // Looks up the children directly, so Init works even while the board has not yet run its
        // own Awake.
        Awake();
        m_success.SetActive(_isVictory);
        m_fail.SetActive(!_isVictory);
        m_startCount = true;
        m_countTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (m_startCount)
        {
            // Real time keeps the delay independent of Time.timeScale.
            float _time = Time.realtimeSinceStartup;
            if (_time - 2f >= m_countTime)
            {
                m_startCount = false;
                m_countTime = 0;
                gameObject.SetActive(false);
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PveOver, true);
            }
        }
    }
}
