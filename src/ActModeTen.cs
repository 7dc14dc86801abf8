/// <summary>
/// Event page for mode 10 (周一的每日任务): the same rows as mode 9.
/// </summary>
public class ActModeTen : ActModeNine
{
    public override void Awake()
    {
        base.Awake();
        this.m_modeID = 10;
    }
}
