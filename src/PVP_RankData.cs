/// <summary>
/// Plain holder for one leaderboard row: player name, score and rank.
/// </summary>
public class PVP_RankData
{
    public string m_name;
    public int m_score;
    public int m_rank;
}
