/*
 * Watches the attached enemy's health each frame once its model has loaded. Below a configured
 * percentage it requests a guide step, on each health change it broadcasts the percentage tagged
 * with enemyID, and on level 1 it can once put one fighter type into an invincible special state.
 */
using ai.behavible;
using Debugger = LogSystem.Debugger;
using UnityEngine;

public class LevelBoosAk : MonoBehaviour
{
    private EnemyModel m_model;
    private int blood1;
    private int blood1_guide;
    private bool m_inspecial;
    private float m_saveHp;
    private string enemyID = string.Empty;

    void Awake()
    {
        m_model = GetComponent<EnemyModel>();
    }

    void OnDestroy()
    {
    }

    public void setEnemyID(string id)
    {
        enemyID = id;
    }

    /// <summary>
    /// blood1 is a percentage of maximum health, e.g. 30 with 1000 maximum triggers below 300;
    /// blood1_guide is the guide step sent.
    /// </summary>
    public void setBlood(int blood1, int blood1_guide)
    {
        this.blood1 = blood1;
        this.blood1_guide = blood1_guide;
    }

    void LateUpdate()
    {
        if (!m_model.Loaded) { return; }
        // The guide request repeats on every frame while health stays in this band.
        if (m_model.Enemy_CurrentHp > 0 && (float)m_model.Enemy_CurrentHp < blood1 * 0.01 * m_model.enemy_HP)
        {
            GuideManager.Instance().GetCurrentID();
            vp_GlobalEvent<int>.Send("GUIDE_START", blood1_guide);
        }

        //上报Hp
        if (m_saveHp != m_model.Enemy_CurrentHp)
        {
            m_saveHp = m_model.Enemy_CurrentHp;
            // Truncated percentage: 355 of 1000 gives 35, sent as enemyID, a bar and 35.
            int percent = (int)(((float) m_model.Enemy_CurrentHp/m_model.enemy_HP) * 100);
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName",
                                              "BloodZonePrecent", enemyID + "|" + percent);
        }

		if(m_model.Enemy_CurrentHp > 0 
            && m_model.Enemy_CurrentHp < 0.099999994f * m_model.enemy_HP
            && !m_inspecial
            && GlobalLevelData.Instance.levelNum == 1
            && GuideSystem.m_level1BossIsShow
            && m_model.enemy_type == (int)EnemyType.e_fighter13)
		{
            // Clearing the shared static flag and setting m_inspecial stop this branch from
            // running again.
            GuideSystem.m_level1BossIsShow = false;
			m_inspecial = true;
			m_model.State = EnemyModel.E_ENEMY_STATE.Invincible;
			m_model.BehaviorTree.SetVariableValue("m_guidspecial", 1);
            vp_GlobalEvent.Send(EventName.PLAYER_DOWN_ACTION);
            return;
        }
    }
}
