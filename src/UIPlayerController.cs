/*
 * Controls the character model shown in the UI: it turns with horizontal drags, switches its
 * Animator's integer State parameter between idle, aim and hello, and swaps in the default
 * weapon's model. Awake registers global event handlers that OnDestroy removes, and Update
 * triggers a random pose change every 20 seconds. Other code can fetch the model through the
 * GetUIPlayer event and move it, with DOTween, between its starting place and a larger
 * equipment-view pose.
 */
using DG.Tweening;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;


public class UIPlayerController : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler {

    private GameObject m_UIplayerGun;
    private GameObject m_gameobject;
    private GameObject m_gun;

    private Animator m_animator;

    private string str_UIPlayerState = "State";
    private Vector2 m_lastpoint;
    private Vector3 m_rotation;

    /// <summary>
    /// State values 0, 1 and 2 must match the Animator's State parameter; m_state_Idle relies on
    /// the default 0.
    /// </summary>
    private int m_state_Idle;
    private int m_state_Aim = 1;
    private int m_state_Hello = 2;

    private float m_actionTime = 20;
    /// <summary>
    /// Starts at 0, so the first Update already runs ChangeStateByRandom, and after that it runs
    /// every m_actionTime seconds.
    /// </summary>
    private float m_actionCountTime;

    //动画有关数据
    private Vector3 m_initPos;
    private Vector3 m_initScale;

    private Vector3 m_targetPos;
    private Vector3 m_targetScale;

    void Awake()
    {
        m_rotation = Vector3.zero;
        //注册事件
        vp_GlobalEvent.Register(EventName.WEAPONEQUIPCHANGE, ChangeUIPlayerWeapon);
        vp_GlobalEvent.Register("ChangeUIPlayerState", ChangeUIPlayerState);
        vp_GlobalEvent<int>.Register(EventName.CHANGEUIPLAYERSTATEBYID, ChangeUIPlayerState);
        vp_GlobalEventReturn<GameObject>.Register("GetUIPlayer", GetUIPlayer);
        vp_GlobalEvent.Register(EventName.GOTOEQUIPUIMODEL, ChangePlayerModel);
        vp_GlobalEvent.Register(EventName.EXITEQUIPMODEL, ResetPlayerModel);

        m_gameobject = gameObject;
        m_animator = GetComponent<Animator>();
        // The PlayerGun child acts as a placeholder whose local transform positions each loaded
        // weapon model.
        m_UIplayerGun = m_gameobject.transform.GetComponentInChildren<PlayerGun>().gameObject;
        // Must run in Awake, before any tween moves the model, because it records the current
        // local position and scale as the reset target.
        InitPlayerModelInfo();

    }
	// Use this for initialization
	void Start () {
        ChangeUIPlayerWeapon();
        StartCoroutine("ChangeStateByRandom");
    }

    void ChangeStateByRandom()
    {
        m_animator = GetComponent<Animator>();
        if (m_animator == null) return;
        // From idle, Range(0, 2) returns 0 or 1: 0 keeps idle and re-faces 180 degrees, while 1
        // plays hello and schedules ActionRecover 0.5 s later to return to idle. From any other
        // state the model goes idle.
        if (m_animator.GetInteger(str_UIPlayerState) == m_state_Idle)
        {
            int randomnum = UnityEngine.Random.Range(0, 2);
            if (randomnum == 0)
                ChangeUIPlayerState(randomnum);
            else
            {
                ChangeUIPlayerState(2);
                TimerUtil.In(0.5f, ActionRecover, m_animator);
            }
        }
        else
        {
            ChangeUIPlayerState(0);
        }
    }
    void ActionRecover(object ani)
    {
        Animator anim = (Animator)ani;
        if (anim == null) return;
        // Sets the parameter directly rather than through ChangeUIPlayerState, so the facing is
        // not reset.
        anim.SetInteger(str_UIPlayerState, m_state_Idle);
    }
    void Update () {
        m_actionCountTime -= Time.deltaTime;
        if (m_actionCountTime <0)
        {
            m_actionCountTime = m_actionTime;
            ChangeStateByRandom();
        }
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONEQUIPCHANGE, ChangeUIPlayerWeapon);
        vp_GlobalEvent.Unregister("ChangeUIPlayerState", ChangeUIPlayerState);
        vp_GlobalEvent<int>.Unregister(EventName.CHANGEUIPLAYERSTATEBYID, ChangeUIPlayerState);
        vp_GlobalEventReturn<GameObject>.Unregister("GetUIPlayer", GetUIPlayer);
        vp_GlobalEvent.Unregister(EventName.GOTOEQUIPUIMODEL, ChangePlayerModel);
        vp_GlobalEvent.Unregister(EventName.EXITEQUIPMODEL, ResetPlayerModel);
    }

    GameObject GetUIPlayer()
    {
        return m_gameobject;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_lastpoint = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The yaw change is the pointer's x movement reversed: dragging from x=300 to x=280
        // rotates the model by +20 degrees.
        m_rotation.y = m_lastpoint.x - eventData.position.x;
        if (m_animator)
        m_animator.transform.Rotate(m_rotation);
        // Only x is tracked, so the next drag event rotates by the new delta, not the total.
        m_lastpoint.x = eventData.position.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
        m_animator.transform.Rotate(m_rotation);
    }

    void ChangeUIPlayerState()
    {
        // Leaving aim first sets idle, which fixes local angles at (0,180,0), then rotates another
        // 180 degrees, ending at 0 degrees yaw.
        if (m_animator.GetInteger(str_UIPlayerState) == m_state_Aim)
        {
            ChangeUIPlayerState(m_state_Idle);
            m_rotation.y = 180;
            m_animator.transform.Rotate(m_rotation);
        }
        else
        {
            ChangeUIPlayerState(m_state_Aim);
        }
    }

    /// <summary>
    /// 动态状态，应该与动画控制器中的值相同，具体请查看动画控制器文件
    /// </summary>
    /// <param name="_state"></param>
    void ChangeUIPlayerState(int _state)
    {
        m_animator.SetInteger(str_UIPlayerState, _state);
        // Idle and hello force the model to local angles (0,180,0); aim keeps its current facing.
        if(_state == m_state_Idle || _state == m_state_Hello)
        {
            m_rotation.y = 180f;
            m_animator.transform.localEulerAngles = m_rotation;
        }
    }
    /// <summary>
    /// 更换玩家武器的显示，用作UI展示
    /// </summary>
    public void ChangeUIPlayerWeapon()
    {
        int defaultWeaponId = SaveManager.Instance.GetDefaultWpnidx();
        StringBuilder data = new StringBuilder();
        data.Append("items/");
        // The prefab path is items/ plus the wpn_model of the saved default weapon index.
        data.Append(PlayerDataManager.GetInstance().m_weaponData[defaultWeaponId].wpn_model) ;

        if (m_gun)
        {
            // The previous copy is destroyed first, so only one loaded weapon exists beside the
            // placeholder.
            UnityEngine.GameObject.Destroy(m_gun);
        }

        m_gun = UnityEngine.Object.Instantiate(Resources.Load(data.ToString())) as GameObject;
        m_gun.transform.SetParent(m_UIplayerGun.transform.parent);
        m_gun.transform.localPosition = m_UIplayerGun.transform.localPosition;
        m_gun.transform.localRotation = m_UIplayerGun.transform.localRotation;
        m_gun.transform.localScale = m_UIplayerGun.transform.localScale;
        // The placeholder is hidden only after its local transform has been copied.
        m_UIplayerGun.SetActive(false);    
    }

    /// <summary>
    /// 初始化模型数据
    /// </summary>
    void InitPlayerModelInfo()
    {
        m_initPos = transform.localPosition;
        m_initScale = transform.localScale;
        
        m_targetPos = new Vector3(-230f, -380f, 691f);
        m_targetScale = new Vector3(360f, 360f, 360f);

        //停止动作函数
        DOTween.Complete(m_gameobject.transform);
    }

    /// <summary>
    /// 玩家模型移动放大
    /// </summary>
    public void ChangePlayerModel()
    {
        if (m_gameobject == null)
        {
            m_gameobject = gameObject;
        }
        // Move and scale take 0.5 s and the turn to 180 degrees takes 1 s; ResetPlayerModel
        // restores position and scale but not rotation.
        m_gameobject.transform.DOLocalMove(m_targetPos, 0.5f);
        m_gameobject.transform.DOScale(m_targetScale, 0.5f);
        m_gameobject.transform.DORotate(new Vector3(0, 180f, 0), 1);
    }

    public void ResetPlayerModel()
    {
        m_gameobject.transform.DOLocalMove(m_initPos, 0.5f);
        m_gameobject.transform.DOScale(m_initScale, 0.5f);
    }

    void OnEnable()
    {
        // The flag is cleared as it is read, so a return from equipment opens the enlarged pose
        // only once.
        if(GlobalData.m_exitToEquip)
        {
            GlobalData.m_exitToEquip = false;
            ChangePlayerModel();
        }
    }
}
