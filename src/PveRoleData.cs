/*
 * Per-role PVE stats and respawn data, shared by reference: PartnerManager updates deaths and
 * m_isFirst and reads m_nextPos, and debug rows display it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PveRoleData
{
    public EnemyModel.E_PVP_TEAM m_team;
    public ObscuredInt m_id = 0;
    public string m_name = string.Empty;
    public ObscuredInt m_kill = 0;
    public ObscuredInt m_dead = 0;
    public ObscuredInt m_grenadeCount = 0;
    public ObscuredInt m_rpgCount = 0;
    public string m_weaponID = string.Empty;
    public Vector3 m_nextPos = Vector3.zero;
    /// <summary>
    /// PartnerManager sets this true in SceneRun and false on death or crouch.
    /// </summary>
    public ObscuredBool m_isFirst = true;

    public ObscuredFloat m_blood = 0;
    public ObscuredFloat m_attack = 0;
    public ObscuredFloat m_defend = 0;

    public ObscuredInt m_score = 0;
}
