using UnityEngine;

/// <summary>
/// 掩体上的一个站位(左/中/右): 位置, 是否空着, 占用者ID.
/// </summary>
[System.Serializable]
public class CoverSubPoint
{
    public Vector3 pos;
    public bool isAvailable = true;
    public string ownerId = string.Empty;
}
