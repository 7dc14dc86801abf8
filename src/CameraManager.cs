/*
 * Loads a camera prefab by resource path, instantiates it and starts its default Animation if it
 * has one. The single instance is created on first request and holds no other state.
 */
using UnityEngine;

/// <summary>
/// 过场镜头: 加载镜头预制体并播放它的动画(如第1关开场的 Camera/CameraScene_1_1).
/// </summary>
public class CameraManager
{
    private static CameraManager m_instance;

    public static CameraManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new CameraManager();
        }
        return m_instance;
    }

    /// <summary>
    /// 返回镜头物体, 由调用方在动画播完后销毁.
    /// </summary>
    public GameObject PlayCamAnimation(string _path)
    {
        // The object is returned even when it has no Animation, so the caller always owns
        // destroying it.
        GameObject go = Object.Instantiate(Resources.Load(_path)) as GameObject;
        Animation anim = go.GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
        return go;
    }
}
