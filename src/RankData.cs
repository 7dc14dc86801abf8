/// <summary>
/// 排行榜上的一条记录（自己或对手），存档时为逗号分隔的 "id,昵称,分数,波数"
/// </summary>
public class RankData
{
    public string m_id = string.Empty;
    public string m_nikeName = string.Empty;
    public int m_score;
    public int m_wave;

    /// <summary>
    /// A short array leaves the id and name empty but keeps the previous score and wave; a
    /// non-numeric score or wave becomes 0.
    /// </summary>
    public void StringToData(string[] fields)
    {
        m_id = fields.Length > 0 ? fields[0] : string.Empty;
        m_nikeName = fields.Length > 1 ? fields[1] : string.Empty;
        if (fields.Length > 2)
        {
            int.TryParse(fields[2], out m_score);
        }
        if (fields.Length > 3)
        {
            int.TryParse(fields[3], out m_wave);
        }
    }

    /// <summary>
    /// Writes the fields in the order StringToData reads them, so id 7, name Ace, score 1500 and
    /// wave 12 give 7,Ace,1500,12.
    /// </summary>
    public override string ToString()
    {
        // 昵称里的半角逗号换成全角，免得读档时被拆开
        return string.Join(",", m_id, (m_nikeName ?? string.Empty).Replace(',', '，'), m_score.ToString(), m_wave.ToString());
    }
}
