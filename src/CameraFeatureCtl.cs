/*
 * Turns the main camera toward a point on CAMERA_FEATURE_BEGIN and narrows its field of view, then
 * restores it on CAMERA_FEATURE_END. Awake caches the camera's local Euler angles as the pose to
 * return to. LateUpdate runs a small state machine held in the int rotate: 1 rotates and zooms, 2
 * waits, and 3 restores the angles, sets the FOV to m_fovFrom and destroys this component.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CameraFeatureCtl : MonoBehaviour {
    public float m_hoffset = 3;
    public float m_rSpeed = 5;
    public float m_fovSpeed = 1;
    public float m_Aspeed = 5;
    private float m_fovTo = 20;
    private float m_fovFrom = 45;

    private Quaternion m_tarRot;
    private Transform m_mainCam;
    private Vector3 m_localEuler = Vector3.zero;
    private int rotate = (int)RoteType.None;
    enum RoteType
    {
        None = 0,
        RotTo = 1,
        Wait,
        RotFrom
    }
	// Use this for initialization
	void Awake () {
        vp_GlobalEvent<Vector3>.Register(EventName.CAMERA_FEATURE_BEGIN, FeatureBegin);
        vp_GlobalEvent.Register(EventName.CAMERA_FEATURE_END, FeatureEnd);
        m_mainCam = Camera.main.transform;
        m_localEuler = Camera.main.transform.localEulerAngles;
    }
    void OnDestroy()
    {
        vp_GlobalEvent<Vector3>.Unregister(EventName.CAMERA_FEATURE_BEGIN, FeatureBegin);
        vp_GlobalEvent.Unregister(EventName.CAMERA_FEATURE_END, FeatureEnd);
    }
    void FeatureBegin(Vector3 target)
    {
        // The look target is raised by m_hoffset. With the default of 3, the camera aims 3 units
        // above the given point.
        Vector3 froward = (target + new Vector3(0, m_hoffset, 0) - m_mainCam.position);
        m_tarRot = Quaternion.LookRotation(froward);
        rotate = 1;
    }
    void FeatureEnd()
    {
        rotate = 3;
    }

    void LateUpdate()
    {
        if (rotate == 1)
        {
            // Slerp with a rate times deltaTime eases in without landing exactly, so the rotation
            // is snapped once it is within 0.1 degree.
            float angle = Quaternion.Angle(m_mainCam.rotation, m_tarRot);
            if (angle > 0.1f)
            {
                m_mainCam.rotation = Quaternion.Slerp(m_mainCam.rotation, m_tarRot, m_rSpeed * Time.deltaTime);
            }
            else 
            {
                m_mainCam.rotation = m_tarRot;
            }
            float distance = Mathf.Abs(Camera.main.fieldOfView - m_fovTo);
            if (distance > 0.1f)
            {
                // m_fovSpeed grows by m_Aspeed per second, so the zoom accelerates. For example,
                // it is 1 + 5 × 0.5 = 3.5 after half a second at the defaults.
                m_fovSpeed += m_Aspeed * Time.deltaTime;
                Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, m_fovTo, m_fovSpeed * Time.deltaTime);
            }
            else 
            {
                Camera.main.fieldOfView = m_fovTo;
            }
            // State 2 starts only after both the angle and the FOV are within 0.1. It then holds
            // still until FeatureEnd sets state 3.
            if (angle <= 0.1f && distance <= 0.1f)
            {
                rotate = 2;
            }
            
        }
        else if(rotate == 3)
        {
            // Restoring the cached local angles directly undoes the turn in a single frame, rather
            // than easing back.
            Camera.main.transform.localEulerAngles = m_localEuler;
            Camera.main.fieldOfView = m_fovFrom;
            rotate = 0;
            Destroy(this);
        }
        
    }
}
