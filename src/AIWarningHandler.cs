/*
 * Moves a bot teammate to another cover when its cover is threatened. It frees its own spot, picks
 * an empty cover for its team, takes a spot there and writes that position into the behavior tree
 * variable m_nextTarget.
 */
using UnityEngine;

/// <summary>
/// PVE 机器人队友的危险反应: 所在掩体附近要落炸弹时, 让出站位, 换到另一个空掩体去.
/// </summary>
public class AIWarningHandler : MonoBehaviour
{
    public void HandleCoverInDanger()
    {
        EnemyModel model = GetComponent<EnemyModel>();
        CoversManager cm = CoversManager.Instance;
        if (model == null || cm == null || model.PveRoleData == null)
        {
            return;
        }
        EnemyModel.E_PVP_TEAM team = model.PveRoleData.m_team;
        string id = model.ID;
        int count = cm.GetCoverCount(team);
        // With one cover or none there is nowhere else to go, so the bot stays.
        if (count <= 1)
        {
            return;
        }
        int oldIndex = cm.GetCoverPointEntry(team, id).index;
        cm.ReleaseCoverSubPos(oldIndex, team, id);
        int newIndex = cm.GetRandomEmptyCoverIndex(team);
        // The old spot is freed before the random pick, so the pick can land on the same cover;
        // for example, with count 3 and old index 2, it moves on to (2+1)%3 = 0.
        if (newIndex == oldIndex)
        {
            newIndex = (oldIndex + 1) % count;
        }
        Vector3 pos = cm.UseCoverSubPos(newIndex, team, id);
        model.BehaviorTree.SetVariableValue("m_nextTarget", pos);
    }
}
