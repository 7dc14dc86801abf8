using UnityEngine;

/// <summary>
/// 挂在 common/Crc 预设上，保存发布包 classes.dex 的 CRC32（十进制文本），GameStart 用它和 MgLib 算出的值比对。
/// </summary>
public class GameCrc : MonoBehaviour
{
    public string m_crcValue;
}
