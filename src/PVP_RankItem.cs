/*
 * Fills one leaderboard row. Awake caches the texts, the rank icon and the player highlight, loads
 * the icons for ranks 1 to 3 and hides the highlight. RefreshData writes the texts and shows the
 * icon instead of the number for ranks 1 to 3.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 排行榜列表项
/// </summary>
public class PVP_RankItem : MonoBehaviour 
{
    private Text m_name;
    private Text m_score;
    private Text m_rank;
    private Image m_rankIcon;
    private GameObject m_playerBG;
    private Sprite[] m_rankIcons = new Sprite[3];
	void Awake () 
    {
        m_name = transform.Find("nameText").GetComponent<Text>();
        m_score = transform.Find("scoreText").GetComponent<Text>();
        m_rank = transform.Find("rankText").GetComponent<Text>();
        m_rankIcon = transform.Find("rankIcon").GetComponent<Image>();
        m_playerBG = transform.Find("PlayerBg").gameObject;
        for (int i = 0; i < m_rankIcons.Length; i++)
        {
            m_rankIcons[i] = IconManager.Instance.GetSpriteByImgName("rank_NO"+(i+1));
        }

        m_playerBG.SetActive(false);
	}

    public void RefreshData(PVP_RankData data)
    {
        m_name.text = data.m_name;
        m_score.text = data.m_score.ToString();
        m_rank.text = data.m_rank.ToString();
        // Exactly one of the icon and the number is visible, because the number's visibility is
        // the inverse of the icon's.
        m_rankIcon.gameObject.SetActive(data.m_rank >= 1 && data.m_rank <= 3);
        m_rank.gameObject.SetActive(!m_rankIcon.gameObject.activeSelf);
        // RefreshData only ever switches the highlight on, never off; Awake is the only place that
        // clears it.
        if (data.m_rank == (int)PVPData.Instance.PlayerRank)
        {
            m_playerBG.SetActive(true);
        }
        if (data.m_rank>=1&&data.m_rank<=3)
        {
            // Rank 1 maps to index 0, so rank 3 uses the last of the three icons.
            m_rankIcon.sprite = m_rankIcons[data.m_rank - 1];
        }
    }

}
