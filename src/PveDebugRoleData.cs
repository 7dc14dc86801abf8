/*
 * One debug row of role stats. RefreshData fills the texts and remembers the role's id. After
 * that, REFRESH_PVE_DEBUG broadcasts, such as those PartnerManager.PveDead sends in debug mode,
 * update only the row whose id matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class PveDebugRoleData : MonoBehaviour
{
    private Text m_nameT;
    private Text m_bloodT;
    private Text m_attackT;
    private Text m_defendT;
    private Text m_killT;
    private Text m_deadT;
    private Text m_grenadeCountT;
    private Text m_rpgCountT;
    private Text m_scoreT;

    private int m_id;

    private void Awake()
    {
        m_nameT = transform.Find("name").GetComponent<Text>();
        m_bloodT = transform.Find("blood").GetComponent<Text>();
        m_attackT = transform.Find("attack").GetComponent<Text>();
        m_defendT = transform.Find("defend").GetComponent<Text>();
        m_killT = transform.Find("kill").GetComponent<Text>();
        m_deadT = transform.Find("dead").GetComponent<Text>();
        m_grenadeCountT = transform.Find("grenadeCount").GetComponent<Text>();
        m_rpgCountT = transform.Find("rpgCount").GetComponent<Text>();
        m_scoreT = transform.Find("score").GetComponent<Text>();

        // Registered in Awake and removed in OnDestroy, so every live row hears every broadcast
        // and filters by id.
        vp_GlobalEvent<PveRoleData>.Register(EventName.REFRESH_PVE_DEBUG, RefreshSingleData);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<PveRoleData>.Unregister(EventName.REFRESH_PVE_DEBUG, RefreshSingleData);
    }

    public void RefreshData(PveRoleData _role)
    {
        RefreshText(_role);
        m_id = _role.m_id;
    }

    void RefreshSingleData(PveRoleData _role)
    {
        // Until RefreshData runs m_id is 0, so a broadcast for a role with id 0 would update this
        // row.
        if(_role.m_id == m_id)
        {
            RefreshText(_role);
        }
    }

    void RefreshText(PveRoleData _role)
    {
        m_nameT.text = "姓名：" + _role.m_name;
        // Blood, attack and defence are truncated to whole numbers for display; 99.7 shows as 99.
        m_bloodT.text = "血量：" + (int)_role.m_blood;
        m_attackT.text = "攻击：" + (int)_role.m_attack;
        m_defendT.text = "防御：" + (int)_role.m_defend;
        m_killT.text = "击杀：" + _role.m_kill;
        m_deadT.text = "死亡：" + _role.m_dead;
        m_grenadeCountT.text = "手雷数：" + _role.m_grenadeCount;
        m_rpgCountT.text = "RPG数：" + _role.m_rpgCount;
        m_scoreT.text = "积分：" + _role.m_score;
    }
}
