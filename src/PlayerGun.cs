using UnityEngine;

/// <summary>
/// 主角模型上的枪的挂点, 界面预览时据此找到枪.
/// </summary>
public class PlayerGun : MonoBehaviour
{
}
