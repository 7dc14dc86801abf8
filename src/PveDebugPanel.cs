/*
 * Debug panel that fills one PveDebugRoleData row per player-team member on Start, then hides
 * itself until the button toggles it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PveDebugPanel : MonoBehaviour
{
    private GameObject m_panel;
    private Button m_button;
    private Text m_text;
    private bool m_active;

    private void Awake()
    {
        m_panel = transform.Find("Panel").gameObject;
        m_button = transform.Find("Button").GetComponent<Button>();
        m_text = transform.Find("Button/Text").GetComponent<UnityEngine.UI.Text>();
        m_button.onClick.AddListener(SwitchStatus);
    }

    void Start()
    {
        RefreshData();
        m_panel.SetActive(false);
    }

    void OnDestory()
    {
        m_button.onClick.RemoveAllListeners();
    }

    void RefreshData()
    {
        // Row i shows PlayerTeam[i]; GetChild throws if the panel has fewer children than the team
        // has members.
        for (int i = 0; i < PveManager.Instance.PlayerTeam.Count; i++)
        {
            PveDebugRoleData _roleData = m_panel.transform.GetChild(i).GetComponent<PveDebugRoleData>();
            _roleData.RefreshData(PveManager.Instance.PlayerTeam[i]);
        }
    }

    void SwitchStatus()
    {
        // The button label swaps between open and close text to match the panel.
        m_active = !m_active;
        m_panel.SetActive(m_active);
        m_text.text = (m_active ? "关闭PVP面板" : "打开PVP面板");
    }
}
