/*
 * Scores each kill reported through ENEMYDEAD_SHOW and tracks the headshot count and the best
 * combo. It exposes itself through a static Instance that Awake sets and OnDestroy clears only if
 * it is still the current one.
 */
using UnityEngine;

/// <summary>
/// 无尽模式(和异步PVP)的计分: 每消灭一个敌人按类型得分(BOSS > 要害 > 连杀), 记要害消灭数和最大连杀数.
/// 得分先通过 SCORE_SHOW 显示(界面显示 总分+本次), 再计入总分.
/// </summary>
public class EndlessCalculation : MonoBehaviour
{
    public const int SCORE_KILL = 100;
    public const int SCORE_HEAD = 200;
    public const int SCORE_BOSS = 500;
    /// <summary>连杀中每多一杀加的分</summary>
    public const int SCORE_COMBO_STEP = 50;
    /// <summary>两次消灭间隔不超过这个秒数算连杀</summary>
    public const float COMBO_TIME = 3f;

    private static EndlessCalculation m_instance;
    public static EndlessCalculation Instance
    {
        get { return m_instance; }
    }

    public int TotalScore;
    public int HeadCount;
    public int ComboMax;

    private int m_combo;
    /// <summary>
    /// Starts far in the past, so the first kill can never count as part of a combo.
    /// </summary>
    private float m_lastKillTime = -100f;

    void Awake()
    {
        m_instance = this;
        vp_GlobalEvent<EnemyModel, int>.Register(EventName.ENEMYDEAD_SHOW, OnEnemyDead);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int>.Unregister(EventName.ENEMYDEAD_SHOW, OnEnemyDead);
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    void OnEnemyDead(EnemyModel _enemy, int _head)
    {
        // Example: kills at 10 s, 12 s and 16 s give combo 1, 2, then 1, because 16 minus 12 is
        // more than COMBO_TIME.
        m_combo = Time.time - m_lastKillTime <= COMBO_TIME ? m_combo + 1 : 1;
        m_lastKillTime = Time.time;
        ComboMax = Mathf.Max(ComboMax, m_combo);

        int score;
        if (_enemy.IsBoss())
        {
            score = SCORE_BOSS;
        }
        else if (_head == 1)
        {
            score = SCORE_HEAD;
        }
        else
        {
            // Boss kills and headshots ignore the combo. A plain kill at combo 3 scores 100 + 2*50
            // = 200.
            score = SCORE_KILL + (m_combo - 1) * SCORE_COMBO_STEP;
        }
        if (_head == 1)
        {
            HeadCount++;
        }
        // Sent before TotalScore is updated, so listeners still read the previous total.
        vp_GlobalEvent<EnemyModel, int, int>.Send(EventName.SCORE_SHOW, _enemy, _head, score);
        TotalScore += score;
    }
}
