/*
 * Rotates the camera root from drag input, clamped around its starting angles. Outside PvE, with
 * assist aim on, it also steers the root toward enemies found by a sphere cast. Update drives the
 * assist states: None waits 0.25 s, then Detect picks a target and switches to Move, and Move
 * slerps toward the target before returning to Detect or None. FixedUpdate runs requested smooth
 * rotations. On GAMESUCESS the root waits 0.6 s, rotates back and moves to a preset victory
 * offset. Other code obtains this component through the GETCAMARE event.
 */
using static GameDefine;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// 相机根节点 初始化呼吸位置信息 
/// </summary>
public class CameraRootController : MonoBehaviour
{
    //摄像机默认速度
    public float m_cameraSpeedFactor;
    public float m_cameraSpeedFactorCsv;
    //摄像机默认角度
    private Vector3 m_RootAngle;
    //除了自动开始位置的偏移值
    private Vector3 m_vectoyPosition;
    private Vector3 m_vectoyRotation;
    private Vector3 m_RotationDis;
    private Transform m_transform;
    /// <summary>
    /// Holds the local Euler angles captured in Start. The clamp limits and the angles written to
    /// player data are offsets from these.
    /// </summary>
    private Vector3 m_limitOrgAngles;

	//摄像机最大限制角度
	public Vector3 m_limitAnglesUp;
	/// <summary>
	/// Start negates this inspector value, so it is entered as positive magnitudes and stored as
	/// negative offsets. In PvE, both limit vectors are replaced outright.
	/// </summary>
	public Vector3 m_limitAnglesDown;
	public float m_DownAngle;
	public float m_UpAngle;
	private FPSCameraController CameraController;
	private bool m_IsAimed = false;
	private bool m_bDraging = false;
	private bool m_IsArrTarget = false;
	private PlayerData m_playerData;
    public float CameraMoveSpeed
    {
        get
        {
            return m_cameraMoveSpeed;
        }
        // Each assignment stores the value truncated to int as the touch sensitivity and saves the
        // player info. For example, 52.7 is saved as 52 while this field keeps 52.7.
        set
        {
            PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen = (int)value;
            m_cameraMoveSpeed = value;
            SaveManager.Instance.SavePlayerInfo(PlayerDataManager.GetInstance().P_playerinfo);
        }
    }

    public Vector3 RootAngle
    {
        set
        {
            m_RootAngle = value;
        }
    }

    void Awake()
    {
        m_transform = this.transform;
        // A saved sensitivity of 0 or less leaves m_cameraMoveSpeed at its default of 50.
        if ((int)PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen > 0)
        {
            m_cameraMoveSpeed = (int)PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen;
        }
        // The victory offset is 1 unit back, 0.45 down and 0.25 left, taken from the root's world
        // axes at Awake. GameSucessDelay later uses it as a local position target.
        m_vectoyPosition = -base.transform.forward * 1f + -base.transform.up * 0.45f + -base.transform.right * 0.25f;
        m_vectoyRotation = new Vector3(-8, 0, 0);
        m_RotationDis = new Vector3(0, 0, 0);
        // These handlers stay registered until OnDestroy removes them.
        RegisterAll();
    }

    //方法注册
    private void RegisterAll()
    {
        vp_GlobalEvent<int>.Register(EventName.SIGHTENEMY, Aimed);
        vp_GlobalEventReturn<CameraRootController>.Register(EventName.GETCAMARE, GetCameraFunction);
        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent.Register(EventName.PLAY_HELICOPTER_FLASH, EventPlayFlash);
    }
    void OnDestroy()
    {
        UnregisterAll();
    }
    //方法注销
    private void UnregisterAll()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SIGHTENEMY, Aimed);
        vp_GlobalEventReturn<CameraRootController>.Unregister(EventName.GETCAMARE, GetCameraFunction);
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent.Unregister(EventName.PLAY_HELICOPTER_FLASH, EventPlayFlash);
    }

    GameObject m_flashBullet;
    void EventPlayFlash()
    {
        //瞄准镜闪光
        if (m_flashBullet == null)
        {
            // The flash object is created once and parented under the "Main Camera" child, 0.78
            // units in front. Later calls only re-enable its animation script.
            m_flashBullet = Instantiate(Resources.Load("effect/FlashBullet")) as GameObject;
            m_flashBullet.transform.SetParent(this.transform.FindChild("Main Camera").transform);
            m_flashBullet.transform.localPosition = new Vector3(0, 0, 0.78f);
            m_flashBullet.transform.localEulerAngles = new Vector3(270, 0, 0);
        }
        m_flashBullet.GetComponent<HelicopterFlashAnimation>().SetScriptEnable(true);
    }

    private float m_cameraMoveSpeed = 50;
    public float yFactor = 0.5f;
    private enum AssistAimStatus
    {
        None,
        Detect,
        Move,
        Finish
    }
    /// <summary>
    /// Assist starts in Detect. None acts as a 0.25 s cooldown before detection resumes.
    /// </summary>
    private AssistAimStatus aimStatus = AssistAimStatus.Detect;
    //瞄准辅助范围
    private float SphereRadius = 2;
    /// <summary>
    /// The sweep uses a sphere of radius 2 and reaches out to 100 units along the camera's forward
    /// direction.
    /// </summary>
    private float detectDistance = 100;
    //瞄准辅助速度
    private float aimAssistSpeed = 20;

    /// <summary>
    /// In MoveAim the root slerps toward Quaternion.Euler(targetAngle) at deltaTime ×
    /// aimAssistSpeed (20).
    /// </summary>
    private Quaternion targetRot = Quaternion.identity;
    private Vector3 targetAngle = Vector3.zero;
    private Vector3 m_ScrennCenter;
    public virtual CameraRootController GetCameraFunction()
    {
        return this;
    }

    void Start()
    {
        m_RootAngle = base.transform.localEulerAngles;
        m_limitOrgAngles = base.transform.localEulerAngles;
        m_limitAnglesDown = new Vector3(-m_limitAnglesDown.x, -m_limitAnglesDown.y, 0);
        LoadConfig();
        CameraController = GameObject.Find("Main Camera").GetComponent<FPSCameraController>();
        // Holds the ratio of the minimum to the maximum FOV, although UpDateCameraRoot sets it to
        // 1 on each call.
        m_cameraSpeedFactor = CameraController.minFov / CameraController.maxFov;
        // The screen centre in pixels is used to pick whichever enemy point sits nearer the middle
        // of the view.
        m_ScrennCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, Camera.main.transform.position.z);
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // In PvE, the root can turn up to 15 degrees of pitch and 65 of yaw, and down to -20 and
        // -95, relative to its start.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            m_limitAnglesUp = new Vector3(15, 65, 0);
            m_limitAnglesDown = new Vector3(-20, -95, 0);
        }

    }

    RaycastHit hitInfo;
    bool once = false;
    

    void Update()
    {
        // Assist aim runs only when the option is on and the mode is not PvE.
        if(PlayerDataManager.GetInstance().IsAssistAim)
        {
            if(GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Pve)
            {
                switch (aimStatus)
                {
                    case AssistAimStatus.None:
                        // The once flag lets only one 0.25 s wait run while the status stays None.
                        // tick clears the flag and returns the status to Detect.
                        if (!once)
                        {
                            targetRot = Quaternion.identity;
                            once = true;
                            StartCoroutine(tick());
                        }
                        break;
                    case AssistAimStatus.Detect:
                        AimDetect();
                        break;
                    case AssistAimStatus.Move:
                        MoveAim();
                        break;
                }
            }
        }
    }

    private Transform m_TargetTransform;
    private Transform m_bodyPosTr;

    IEnumerator tick()
    {
        yield return new WaitForSeconds(0.25f);
        aimStatus = AssistAimStatus.Detect;
        once = false;
    }

    /// <summary>
    /// 范围内寻找目标点
    /// </summary>
    private void AimDetect()
    {
        // No new target is searched for while the player is dragging.
        if (m_bDraging == true)
        {
            return;
        }
        Transform viewport = Camera.main.transform;
        Ray ray = new Ray(viewport.position, viewport.forward);
        // The cast is limited to the AutoAim layer mask, and it only proceeds further while the
        // input is not moving the view.
        bool result = Physics.SphereCast(ray, SphereRadius, out hitInfo, detectDistance, Layers.Mask.AutoAim);
        if (result && AimMoveEnable())
        {
            Vector2 stand_a = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
            Vector2 stand_b = Vector2.zero;
            // Only hits on the Enemy layer are considered, and roots carrying a Balloon component
            // are skipped.
            if (hitInfo.collider.gameObject.layer == Layers.Enemy)
            {
                if (ColliderCache.Instance.GetRoot(hitInfo.collider.gameObject).GetComponent<Balloon>())
                {
                    return;
                }
                EnemyModel eMode;
                eMode = ColliderCache.Instance.GetRoot(hitInfo.collider.gameObject).GetComponent<EnemyModel>();
                stand_b = new Vector2(eMode.transform.position.x, eMode.transform.position.z);
                var dis = Vector2.Distance(stand_b, stand_a);
                // A dead enemy, or one within 5 units on the horizontal XZ plane, drops the target
                // and switches to None, which pauses detection for 0.25 s.
                if (eMode.Enemy_CurrentHp <= 0 || dis < 5) //人死亡了或者距离太近 就取消
                {
                    aimStatus = AssistAimStatus.None;
                    m_TargetTransform = null;
                    return;
                }
                if (eMode != null)
                {
                    if (m_TargetTransform != null)
                    {
                        if (ColliderCache.Instance.GetRoot(m_TargetTransform.gameObject) == null)
                        {
                            return;
                        }
                        EnemyModel modeTmp = ColliderCache.Instance.GetRoot(m_TargetTransform.gameObject).GetComponent<EnemyModel>();
                        if (modeTmp == null)
                        {
                            return;
                        }
                        // If the enemy now hit has a different name ending from the current
                        // target's enemy, the old target is dropped so a new point is chosen.
                        if (!modeTmp.name.EndsWith(eMode.name))
                        {
                            m_TargetTransform = null;
                        }
                    }

                    if (m_TargetTransform == null)
                    {
                        // The last BodyPoint is used as the body point. The point nearer the
                        // screen centre is chosen: if the hit point projects 120 px away and the
                        // body point 80 px, the body point wins.
                        if (eMode.BodyPoint.Length > 0)
                            m_bodyPosTr = eMode.BodyPoint[(eMode.BodyPoint.Length - 1)].transform; //Body bone
                        else
                        {
                            LogSystem.Logger.LogError("target is null !");
                        }
                        if (Vector3.Distance(m_ScrennCenter, Camera.main.WorldToScreenPoint(eMode.HitPoint.transform.position)) >
                            Vector3.Distance(m_ScrennCenter, Camera.main.WorldToScreenPoint(m_bodyPosTr.position)))
                        {
                            m_TargetTransform = m_bodyPosTr;
                        }
                        else
                        {
                            m_TargetTransform = eMode.HitPoint.transform;
                        }
                    }
                    // Steering starts only once the enemy reports Loaded. Otherwise the target is
                    // cleared and detection tries again next frame.
                    if (m_TargetTransform != null && eMode.Loaded == true)
                    {
                        Vector3 forward = (m_TargetTransform.position - Camera.main.transform.position);
                        targetRot = Quaternion.LookRotation(forward);
                        // The stored angle is the look rotation's Euler angles minus the camera's
                        // local Euler angles, and MoveAim uses it as the root's target rotation.
                        Vector3 tarEler = targetRot.eulerAngles - Camera.main.transform.localEulerAngles;
                        targetAngle = tarEler;
                        aimStatus = AssistAimStatus.Move;
                        m_IsArrTarget = false;
                    }
                    else
                    {
                        m_TargetTransform = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 瞄准辅助处理
    /// </summary>
    private void MoveAim()
    {
        // When input blocks assist, the status falls to None only if a drag is in progress.
        // Otherwise the move step still runs.
        if (!AimMoveEnable())
        {
            if (m_bDraging)
            {
                aimStatus = AssistAimStatus.None;
                return;
            }
        }
        // When aimed and within 0.1 degree of the target, the root counts as arrived. Setting
        // m_IsArrTarget then makes AimMoveEnable return false until the next Move begins.
        if (m_IsAimed == true)
        {
            var offset = 0.1f;
            if (offset > Quaternion.Angle(transform.rotation, Quaternion.Euler(targetAngle)))
            {
                aimStatus = AssistAimStatus.None;
                m_IsArrTarget = true;
                m_TargetTransform = null;
                targetAngle = transform.rotation.eulerAngles;
            }
            else
                aimStatus = AssistAimStatus.Detect;
        }
        else
            aimStatus = AssistAimStatus.Detect;
        m_RootAngle = transform.localEulerAngles;
        // The root angle relative to its start is broadcast before this frame's slerp step is
        // applied.
        vp_GlobalEvent<Vector3>.Send("CurAngle", m_RootAngle - m_limitOrgAngles);
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(targetAngle), Time.deltaTime * aimAssistSpeed);
    }

    private bool AimMoveEnable()
    {
        bool ret = true;
        // Assist is blocked by a held mouse button with any mouse movement, by any touch in the
        // Moved phase, or by being aimed and already on target.
        if (Input.GetMouseButton(0))
        {
            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            {
                ret = false;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        ret = false;
                    }
                }
            }
        }
        if (m_IsAimed && m_IsArrTarget)
        {
            ret = false;
        }
        return ret;

    }
    //射击瞄准状态
    private void Aimed(int _value)
    {
        // A SIGHTENEMY value of 1 means aiming, and any other value means not aiming.
        if (_value == 1)
        {
            m_IsAimed = true;
        }
        else
        {
            m_IsAimed = false;
        }
    }
    //加载配置
    private void LoadConfig()
    {
        // These are fixed values: 45 and 100 degrees per unit of input.
        m_DownAngle = 45;
        m_UpAngle = 100;
    }
    //获取角度单位
    public float GetAngleUnit()
    {
        // These unit getters return constants and read no state.
        return 10;
    }
    //获取摄像头速度
    public float GetSpeedUnit()
    {
        return 10;
    }
    //摄像头最大角度
    public Vector3 GetAnglesUpUnit()
    {
        return new Vector3(10, 20, 0);
    }
    //摄像头最小角度
    public Vector3 GetAnglesDownUnit()
    {
        return new Vector3(-10, -20, 0);
    }

    //每帧平滑移动
    void FixedUpdate()
    {
        // The smooth rotation runs in FixedUpdate, where Time.deltaTime is the fixed timestep.
        UpdateToCenter();
    }
    public void RotateToCenter()
    {
        // Requests a smooth turn to a local pitch of 5 degrees with zero yaw.
        m_IsSmoothRotate = true;
        m_targetRotation = new Vector3(5, 0, 0);
    }
    public void RotateToTarget(Vector3 _target)
    {
        m_IsSmoothRotate = true;
        // The target is given as local Euler angles, and UpdateToCenter lerps toward it at
        // deltaTime × 10.
        m_targetRotation = _target;
    }
    bool m_IsSmoothRotate = false;
    Vector3 m_targetRotation;
    void UpdateToCenter()
    {
        if (m_IsSmoothRotate)
        {
            // Touch stays off until within 4.5 degrees of the target rotation, then the mask
            // hides and touch returns.
            BattleUIManager.Instance.SetTouchEnable(false);
            m_transform.localRotation = Quaternion.Lerp(m_transform.localRotation, Quaternion.Euler(m_targetRotation), Time.deltaTime * 10);
            // Compares rotations, so wrapped Euler readings such as 355 against -5 still match.
            if (Quaternion.Angle(m_transform.localRotation, Quaternion.Euler(m_targetRotation)) < 4.5f)
            {
                BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_CameraRoot);
                BattleUIManager.Instance.SetTouchEnable(true);
                m_IsSmoothRotate = false;
                // When the turn finishes, the new angle becomes the drag base and is written to
                // player data as an offset from the start. Assist aim is switched back on only if
                // the saved setting enables it.
                m_RootAngle = m_transform.localEulerAngles;
                m_playerData.m_cureentOrAngles = m_RootAngle - m_limitOrgAngles;
                if (SaveManager.Instance.GetAssistAim() == true)
                {
                    PlayerDataManager.GetInstance().IsAssistAim = true;
                }

            }
        }
    }
    #region Operation
    public void OnDrop(PointerEventData eventData)
    {
        // Ending a drag puts assist into None, so it waits 0.25 s before detecting again.
        m_bDraging = false;
        aimStatus = AssistAimStatus.None;
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_bDraging = true;
        // Clearing the target during a drag makes the next detection choose a fresh point.
        m_TargetTransform = null;
    }
    #endregion

    /// <summary>
    /// 直接
    /// </summary>
    /// <param name="_value"></param>
    public void UpDateCameraRoot(Vector2 _value)
    {
        // After game over, input no longer turns the camera.
        if (PlayerDataManager.GetInstance().m_IsGameOver == true)
        {
            return;
        }
        float angleUnit = 0;
        // With m_IsFirst set, the angle unit comes from the weapon's aim_angle. Otherwise it uses
        // m_UpAngle, which is 100.
        if (m_playerData.m_IsFirst)
        {
            m_cameraSpeedFactor = 1;
            m_DownAngle = m_playerData.WeaponData.aim_angle;
            angleUnit = m_DownAngle;
        }
        else
        {
            m_cameraSpeedFactor = 1;
            angleUnit = m_UpAngle;
        }

        if (_value != Vector2.zero)
        {
            float a = 50;
            float b = 50;

            // Very small input uses a larger divisor: below 0.001 it is 100, below 0.002 it is 80,
            // otherwise 50. A larger divisor lowers the 2^(speed/divisor) gain.
            float val = Mathf.Abs(_value.x);
            if (val < 0.001f)
            {
                b = 100;
            }
            else if (val < 0.002f)
            {
                b = 80;
            }
            float v2 = Mathf.Abs(_value.y);
            if (v2 < 0.001f)
            {
                a = 100;
            }
            else if (v2 < 0.002f)
            {
                a = 80;
            }

            // Worked example at speed 50 with a divisor of 50: the gain is 2^1 = 2. A y input of
            // 0.01 with an angle unit of 100 and yFactor 0.5 then gives 0.01 × 200 × 0.5 = 1
            // degree, subtracted from the pitch.
            float x = _value.y * (angleUnit * Mathf.Pow(2, m_cameraMoveSpeed / a)) * yFactor;
            float y = m_RootAngle.x - x;
            // Worked example: an x input of 0.0015 uses divisor 80, giving 2^0.625 ≈ 1.54. With an
            // angle unit of 100 that is about 0.23 degrees of yaw added.
            float motionZ = _value.x * (angleUnit * Mathf.Pow(2, m_cameraMoveSpeed / b));
            float z = m_RootAngle.y + motionZ;
            // The limits are offsets from the starting angles, so each bound is converted to an
            // absolute angle before clamping.
            y = limitValue(y, m_limitAnglesUp.x + m_limitOrgAngles.x, m_limitAnglesDown.x + m_limitOrgAngles.x, m_limitOrgAngles.x);
            z = limitValue(z, m_limitAnglesUp.y + m_limitOrgAngles.y, m_limitAnglesDown.y + m_limitOrgAngles.y, m_limitOrgAngles.y);

            m_RootAngle = new Vector3(y, z, 0);
            base.transform.localEulerAngles = m_RootAngle;
            m_playerData.m_cureentOrAngles = m_RootAngle - m_limitOrgAngles;
        }
    }

    /// <summary>
    /// Clamps an Euler angle into the range [down, up]. A reading more than 180 degrees from
    /// limitOrg is first retried shifted by 360, so Unity's 0–360 values still compare correctly.
    /// For example, with an origin of 0, up 15 and down -20, a reading of 350 becomes -10 and is
    /// kept.
    /// </summary>
    private float limitValue(float curvalue, float limitvalueup, float limitvaluedown, float limitOrg)
    {
        if (curvalue > limitvalueup)
        {
            if (curvalue > limitOrg + 180)
            {
                var nv = limitValue(curvalue - 360, limitvalueup, limitvaluedown, limitOrg);
                // The shifted value is accepted if it lands within half a degree outside either
                // limit. Otherwise the nearer original bound is returned.
                if (nv <= limitvalueup + 0.5f && nv >= limitvaluedown - 0.5f)
                {
                    return nv;
                }
            }
            return limitvalueup;
        }
        else if (curvalue < limitvaluedown)
        {
            if (curvalue < limitOrg - 180)
            {
                var nv = limitValue(curvalue + 360, limitvalueup, limitvaluedown, limitOrg);
                if (nv <= limitvalueup + 0.5f && nv >= limitvaluedown - 0.5f)
                {
                    return nv;
                }
            }
            return limitvaluedown;
        }
        return curvalue;
    }

    public void EventGameSucess()
    {
        Vector3 oreulers = this.transform.localEulerAngles;
        // Picks the shorter of d and d − 360. For example, a pitch of 350 against -8 gives 358 or
        // -2, so -2 is used.
        if (Mathf.Abs(oreulers.x - m_vectoyRotation.x) < Mathf.Abs(oreulers.x - m_vectoyRotation.x - 360))
        {
            m_RotationDis.x = oreulers.x - m_vectoyRotation.x;
        }
        else
        {
            m_RotationDis.x = oreulers.x - m_vectoyRotation.x - 360;
        }
        if (Mathf.Abs(oreulers.y - m_limitOrgAngles.y) < Mathf.Abs(oreulers.y - m_limitOrgAngles.y - 360))
        {
            m_RotationDis.y = oreulers.y - m_limitOrgAngles.y;
        }
        else
        {
            m_RotationDis.y = oreulers.y - m_limitOrgAngles.y - 360;
        }
        // The z difference is taken without any wrap-around adjustment.
        m_RotationDis.z = oreulers.z - m_limitOrgAngles.z;
        // The return motion starts 0.6 s after the success event.
        TimerUtil.In(0.6f, GameSucessDelay);

    }
    
    private void GameSucessDelay()
    {
        // Started by name with 1 second, this coroutine removes m_RotationDis over that second.
        StartCoroutine("lerpRotation", 1f);
        // Runs for 3 seconds and moves the root toward the victory offset.
        StartCoroutine(InterpolationChange(this.gameObject, m_vectoyPosition, Vector3.zero, 3));        
    }

    IEnumerator lerpRotation(float _value)
    {
        float tim = _value;
        while (tim > 0)
        {
            tim -= Time.deltaTime;
            // Each frame removes the fraction deltaTime / _value of the stored difference. It also
            // cancels the current local z roll, so a difference of -2 degrees of pitch is undone
            // as +2 degrees over one second.
            this.transform.Rotate(new Vector3(-m_RotationDis.x * Time.deltaTime / _value, -m_RotationDis.y * Time.deltaTime / _value, -(this.transform.localEulerAngles.z)));
            yield return null;
        }
    }

    IEnumerator InterpolationChange(GameObject _gameobject, Vector3 _position, Vector3 _rotation, float _time)
    {
        float tim = _time;
        while (tim > 0)
        {
            tim -= Time.deltaTime;
            if (_position != Vector3.zero)
            {
                // The lerp factor is _time × deltaTime, which is about 0.05 per frame at 3 s and
                // 60 fps. The target is always m_vectoyPosition, and the _position argument only
                // decides whether the move happens.
                base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, m_vectoyPosition, _time * Time.deltaTime);
            }
            yield return null;
        }
    }
}
