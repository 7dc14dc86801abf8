/*
 * Copies the rank, name and score strings from one RankInfo into the row's child Text fields named
 * Ranking, Name and Score.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 黄金模式排行榜的一行：名次、名字、分数。
/// </summary>
public class GoldenRankingItem : MonoBehaviour
{
    public void executeInit(PopGiftManager.ActiveQueryRank.RankInfo info)
    {
        transform.Find("Ranking").GetComponent<Text>().text = info.m_ranking;
        transform.Find("Name").GetComponent<Text>().text = info.m_nanel;
        transform.Find("Score").GetComponent<Text>().text = info.m_score;
    }
}
