/// <summary>
/// 冒险模式里的关卡号（从 1 开始，每章 5 关）：E_CYCLEn 是第 n 章的最后一关。
/// </summary>
public enum EN_LEVEL
{
    E_CYCLE5 = 25,
}
