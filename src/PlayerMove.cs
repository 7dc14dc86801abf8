/*
 * Moves the player between cover points supplied by the CoversManager on the same object.
 * GameStart enables movement and sends the player to cover 0, and every later NEWLEVEL does the
 * same. Direction input runs to the neighbouring cover. Update steps toward m_target by the hero's
 * total speed each frame. When a run that began as a first arrival ends, it sends
 * PLAYER_FIRST_ARRIVED once.
 */
using UnityEngine;

/// <summary>
/// 玩家在掩体间的跑动(挂在玩家身上, 掩体表由同一物体上的 CoversManager 给出): 开始游戏(GAME_START)后跑到本关
/// 第一个掩体, 每一关(NEWLEVEL)第一次到达时通知 PLAYER_FIRST_ARRIVED; 换掩体按钮改变方向(ROLEACTIONDIR)时跑到
/// 该方向的下一个掩体. 跑速是角色的 hero_speed.
/// </summary>
public class PlayerMove : MonoBehaviour
{
    private CoversManager m_covers;
    private PlayerData m_playerData;
    private bool m_isStart = false;      //GAME_START 之后才跑
    private bool m_isRun = false;
    private bool m_isFirst = false;      //这次跑动是本关的第一次到达
    private Vector3 m_target;

    void Awake()
    {
        m_covers = GetComponent<CoversManager>();
        m_playerData = GetComponent<PlayerData>();
        vp_GlobalEvent<int>.Register(EventName.GAME_START, GameStart);
        vp_GlobalEvent.Register(EventName.NEWLEVEL, NewLevel);
        vp_GlobalEvent<float, int>.Register(EventName.ROLEACTIONDIR, ActionDir);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.GAME_START, GameStart);
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, NewLevel);
        vp_GlobalEvent<float, int>.Unregister(EventName.ROLEACTIONDIR, ActionDir);
    }

    /// <summary>
    /// The hide argument is not used.
    /// </summary>
    void GameStart(int hide)
    {
        m_isStart = true;
        RunToFirst();
    }

    /// <summary>
    /// 新的一关换了掩体表(CoversManager 也在 NEWLEVEL 时重建), 开始后再跑到新表的第一个掩体.
    /// </summary>
    void NewLevel()
    {
        if (m_isStart)
        {
            RunToFirst();
        }
    }

    void RunToFirst()
    {
        if (m_covers.GetPosListCount() == 0)
        {
            return;
        }
        // The player's claim on the current cover is released before cover 0 is claimed, so the
        // player does not hold both.
        m_covers.ReleaseCoverSubPos(m_covers.curIndex, EnemyModel.E_PVP_TEAM.Player, CoversManager.PlayerIDForCover);
        m_covers.curIndex = 0;
        m_covers.UseCoverSubPos(0, EnemyModel.E_PVP_TEAM.Player, CoversManager.PlayerIDForCover);
        RunTo(m_covers.getItemByIndex(0).targetPosition, true);
    }

    void ActionDir(float dir, int roleID)
    {
        // Input is ignored when it is for another role, when the game has not started, or when
        // there are fewer than two covers to move between.
        if (roleID != m_covers.m_RoleID || !m_isStart || m_covers.GetPosListCount() < 2)
        {
            return;
        }
        // dir is truncated to an int before the neighbouring cover is chosen.
        RunTo(m_covers.getNextItem((int)dir, m_covers.curIndex).targetPosition, false);
    }

    void RunTo(Vector3 target, bool first)
    {
        m_target = target;
        // The OR keeps a first-arrival flag set when a side move interrupts that run, so the event
        // still fires when the new run ends.
        m_isFirst = m_isFirst || first;
        m_isRun = true;
    }

    void Update()
    {
        if (!m_isRun)
        {
            return;
        }
        // Reads speed from the battle copy of the stats, so bonuses applied to HeroData1 take
        // effect.
        transform.position = Vector3.MoveTowards(transform.position, m_target, m_playerData.HeroData1.hero_total_speed * Time.deltaTime);
        if (transform.position == m_target)
        {
            m_isRun = false;
            if (m_isFirst)
            {
                m_isFirst = false;
                vp_GlobalEvent.Send(EventName.PLAYER_FIRST_ARRIVED);
            }
        }
    }
}
