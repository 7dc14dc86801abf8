/// <summary>
/// 成功结局: 最后一个敌人(或暗杀模式下最后一个目标, 共 TotalCount 个)被消灭. 主角(角色 1)做胜利动作, 稍后弹出成功面板(POPSUCESSBOARD).
/// </summary>
public class EndModeS1 : SingletonCS<EndModeS1>
{
    /// <summary>慢镜头播完再弹成功面板</summary>
    public const float DELAY = 1.5f;

    /// <summary>暗杀模式本关的目标总数</summary>
    public int TotalCount;

    public void SetModel(EnemyModel _model)
    {
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Send(EventName.ACTIONBYID, GameDefine.RoleActionType.E_Vectory, 1);
        TimerUtil.In(DELAY, Success);
    }

    void Success()
    {
        vp_GlobalEvent.Send(EventName.POPSUCESSBOARD);
    }
}
