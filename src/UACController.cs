/*
 * Keeps a drone model near the player and plays its attack animation at random intervals. Each
 * frame Update eases the drone toward a point one unit to the player's left and 2.5 units up,
 * turning it toward the player's facing. It alternates idle periods (5 s at first, then 5–10 s)
 * with attack periods of 3–5 s. ChangeState toggles the Attack animator flag and the fire effect.
 */
using UnityEngine;
using LogSystem;

public class UACController : MonoBehaviour
{
    private Transform m_playerTransform;
    private Transform m_transform;

    private Animator m_animator;
    private GameObject m_ef;

    private bool m_attack = false;
    private string str_UIDroneAttack = "Attack";

    private float m_attackTime = 0;
    private float m_idleTime = 5;

    void Awake()
    {
        m_transform = transform;
        m_animator = transform.GetComponent<Animator>();
        // The fire effect child must exist at this path; Init hides it until the first attack.
        m_ef = transform.Find("zhongxin/Bone001/ef_m009_uav_fire").gameObject;
        RegisterAllMessage();
    }

    //事件监听回调绑定
    void RegisterAllMessage()
    {
        vp_TargetEvent<GameDefine.MessageType, System.Object>.Register(gameObject, "TargetMessageType", EventMessageHandle);
    }

    void OnDestroy()
    {
        UnRegisterAllMessage();
    }
    //解除事件监听，防止内存泄漏，销毁时调用
    void UnRegisterAllMessage()
    {
        vp_TargetEvent<GameDefine.MessageType, System.Object>.Unregister(this.gameObject, "TargetMessageType", this.EventMessageHandle);
    }

    // Use this for initialization
    void Start()
    {
            if (!Init())
            {
                Logger.LogError("Init failed !");
        }
    }

    bool Init()
    {
        // The player transform is read once; Update does nothing while it is unset.
        m_playerTransform = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA).transform;
        m_ef.SetActive(false);
        return true;
    }

    private void EventMessageHandle(GameDefine.MessageType _msgType, System.Object _arg)
    {
        // The switch has no cases, so every target message is ignored.
        switch (_msgType)
        {
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(m_playerTransform != null && m_transform != null)
        {
            // A lerp factor of 2·deltaTime closes about 3% of the gap per frame at 60 fps, so the
            // drone trails the player smoothly instead of snapping.
            m_transform.position = Vector3.Lerp(m_transform.position, m_playerTransform.position - m_playerTransform.right + m_playerTransform.up * 2.5f, 2 * Time.deltaTime);
            m_transform.rotation = Quaternion.Lerp(m_transform.rotation, Quaternion.LookRotation(m_playerTransform.forward), 2 * Time.deltaTime);
            if (!m_attack)
            {
                m_idleTime -= Time.deltaTime;
                if(m_idleTime <= 0)
                {
                    m_idleTime = Random.Range(5f, 10f);
                    m_attack = true;
                    ChangeState();
                }
            }
            else
            {
                // The attack ends when the 3–5 s set by ChangeState runs out; the idle timer was
                // already re-rolled when the attack began.
                if (m_attackTime > 0)
                {
                    m_attackTime -= Time.deltaTime;
                    if (m_attackTime <= 0)
                    {
                        m_attack = false;
                        ChangeState();
                    }
                }
            }
        }

    }

    //改变状态
    void ChangeState()
    {
        if(m_animator == null)
        {
            return;
        }
        // Each state change sets the animator flag and the fire effect together, so the effect
        // shows only during attacks.
        if (m_attack)
        {
            m_animator.SetBool(str_UIDroneAttack, true);
            m_ef.SetActive(true);
            m_attackTime = Random.Range(3f, 5f);
        }
        else
        {
            m_animator.SetBool(str_UIDroneAttack, false);
            m_ef.SetActive(false);
        }
    }
}
