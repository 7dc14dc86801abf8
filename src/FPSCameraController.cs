/*
 * While alive, answers GETSIGHTPOINT by casting a ray along the camera's forward axis against
 * bullet blockers.
 */
using UnityEngine;

/// <summary>
/// 第一人称主相机控制: 视野在 minFov(开镜放大) 与 maxFov(不开镜) 之间; 战斗界面隐藏时被禁用.
/// 准星所指的点(GETSIGHTPOINT)由它给出: 屏幕中心射线打到的第一个物体, 没打到则是 100 米外.
/// </summary>
public class FPSCameraController : MonoBehaviour
{
    public float minFov = 20f;
    public float maxFov = 60f;

    void Awake()
    {
        vp_GlobalEventReturn<Vector3>.Register(EventName.GETSIGHTPOINT, GetSightPoint);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<Vector3>.Unregister(EventName.GETSIGHTPOINT, GetSightPoint);
    }

    Vector3 GetSightPoint()
    {
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, 100f, Layers.Mask.BulletBlockers))
        {
            return hit.point;
        }
        // On a miss, returns the point 100 m ahead, so callers always get an aim point.
        return transform.position + transform.forward * 100f;
    }
}
