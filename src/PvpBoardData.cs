/// <summary>
/// PVP胜利结算面板数据：本场获得的荣誉、积分、基地经验与评级（GameDefine.PVP_Resultrating）。
/// </summary>
public class PvpBoardData
{
    /// <summary>
    /// Honor and Exp are floats, unlike the integer Score and Rating.
    /// </summary>
    public float Honor;
    public int Score;
    public float Exp;
    public int Rating;
}
