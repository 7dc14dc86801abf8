/// <summary>
/// 一个武器技能的存档记录：UniqueID 是存档编号，SkillID 由武器配置（skill_ID）决定。
/// </summary>
public class SkillData
{
    public int UniqueID;
    public int SkillID;
    public int SkillLevel;
    public int WeaponID;
}
