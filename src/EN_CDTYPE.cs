/// <summary>
/// 活动任务的完成条件类型（active_mission 表 active_mission_complete 列）。
/// 5、8、11、12、17~22 为读取当前状态的条件（见 UDActMgr.ReadDefault），其余为累计统计。
/// </summary>
public enum EN_CDTYPE
{
    Act_Chapter = 1,        //通关冒险关卡
    KillEnemy = 2,          //消灭敌人
    UpgradeWeaponPart = 3,  //升级武器配件
    UpgradeEquip = 4,       //升级装备
    HeadShoot = 6,          //爆头
    Grenade = 7,            //使用手雷
    CureBag = 9,            //使用医疗包
}
