using UnityEngine;

/// <summary>
/// 第一人称主相机控制: 视野在 minFov(开镜放大) 与 maxFov(不开镜) 之间; 战斗界面隐藏时被禁用.
/// </summary>
public class FPSCameraController : MonoBehaviour
{
    public float minFov = 20f;
    public float maxFov = 60f;
}
