/*
 * Fires a fan of skill bullets toward the sight point. The MSG_CREAFESKILLEFFECT target message
 * delivers the SkillInfo, and after 0.5 s the object moves to the release transform. It then runs
 * a 5-second coroutine that spawns a wave of bullets about every 0.15 s, each wave re-aimed at the
 * current sight point and handed the SkillInfo. The object destroys itself when the coroutine ends
 * or on a break or split-destroy message.
 */
using LogSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillSplit : MonoBehaviour
{
    //子弹列表
    private List<GameObject> m_EfBullets;
    private float m_Angles;
    private int m_lineNums;

    private SkillInfo m_skillInfo;
    // Use this for initialization
    void Awake()
    {
        // Fan width in degrees and bullets per wave; GetAnglesByTag divides the width by the
        // count.
        m_Angles = 30f;
        m_lineNums = 6;
       RegisterAllMessage();
    }


    void RegisterAllMessage()
    {
        // Registered in Awake rather than Start, so target messages sent before this object's
        // first frame are still received.
        vp_TargetEvent<GameDefine.MessageType, System.Object>.Register(gameObject, "TargetMessageType", EventMessageHandle);
    }

    void OnDestroy()
    {
        UnRegisterAllMessage();
    }

    void UnRegisterAllMessage()
    {
        vp_GlobalEvent<GameDefine.MessageType, System.Object>.Unregister("GlobalMessageType", this.EventMessageHandle);
        vp_TargetEvent<GameDefine.MessageType, System.Object>.Unregister(this.gameObject, "TargetMessageType", this.EventMessageHandle);
    }

    private void EventMessageGlobalHandle(GameDefine.MessageType _msgType, System.Object _arg)
    {
        UnityEngine.Debug.Log("EventMessageGlobalHandle");
    }

    // Use this for initialization
    void Start ()
    {
        // The global handler is registered in Start; UnRegisterAllMessage removes both this and
        // the target handler.
        vp_GlobalEvent<GameDefine.MessageType, System.Object>.Register("GlobalMessageType", this.EventMessageHandle);
        if (!Init())
        {
            Logger.LogError("Init failed !");
        }
    }

    bool Init()
    {
        Vector3 sight = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        this.transform.forward = (sight - transform.position).normalized;

        return true;
    }

    //停止动作
    void StopAction()
    {
        StopCoroutine(CreateWaves());
    }
    //开始动作
    void ActEffect()
    {
        //创建子弹
        if ((m_skillInfo != null) && (m_skillInfo.m_ReleaseTransform != null))
        {
            transform.position = m_skillInfo.m_ReleaseTransform.position;
        }
        StartCoroutine(CreateWaves());
    }


    private void EventMessageHandle(GameDefine.MessageType _msgType, System.Object _arg)
    {
        switch (_msgType)
        {
            case GameDefine.MessageType.MSG_CREAFESKILLEFFECT:
                {
                    // A null SkillInfo is only logged; ActEffect then keeps the current position
                    // and the bullets receive null data.
                    m_skillInfo = (SkillInfo)_arg;
                    if (m_skillInfo == null)
                    {
                        UnityEngine.Debug.Log("MSG_CREAFESKILLEFFECT m_skillInfo is null");
                    }
                    //延时0.5秒，防止与动作帧冲突
                    TimerUtil.In(0.5f, ActEffect);
                }
                break;
            case GameDefine.MessageType.MSG_BREAKSKILL:
            case GameDefine.MessageType.MSG_SPLITDESTORY:
                RemoveSelf();
                break;
        }
    }

    // Update is called once per frame
    void Update ()
    {
    
    }

    //创建
    IEnumerator CreateWaves()
    {
        float _tim = 5f;
        float _dTim = 0f;

        // Time builds up per frame and a wave fires once more than 0.15 s has passed, which at 60
        // fps is every 10th frame, giving about 30 waves in 5 s.
        while (_tim > 0f)
        {
            _dTim += Time.deltaTime;
            _tim -= Time.deltaTime;
            //创建子弹
            if (_dTim > 0.15f)
            {
                CreateWavesDamage();
                _dTim = 0f;
            }
            yield return null;
        }
        //销毁对象
        RemoveSelf();
    }

    //创建子弹
    void CreateWavesDamage()
    {
        Vector3 sight = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        this.transform.forward = (sight - transform.position).normalized;

        for (int i = 0; i < m_lineNums; i++)
        {
            // Each bullet is created with its fan rotation, then moved to this object's position
            // and sent MSG_INITDAMAGEDATA; DontRequireReceiver lets bullets without a listener
            // pass silently.
            GameObject bullet = ResoucesLoading.Instance.Instantiate(ResoucesLoading.SKILLBULLET, Vector3.zero, GetAnglesByTag(i));
            //初始化位置
            bullet.transform.position = transform.position;
            //初始化数据
            vp_TargetEvent<GameDefine.MessageType, System.Object>.Send(bullet.gameObject, "TargetMessageType", GameDefine.MessageType.MSG_INITDAMAGEDATA, m_skillInfo, vp_TargetEventOptions.DontRequireReceiver);
        }
    }

    // 根据物体角标设置方向角度
    Quaternion GetAnglesByTag(int _tag)
    {
        Vector3 eulers = transform.eulerAngles;
        // With 30 degrees and 6 lines the yaw offset is −15 + 5·index, giving −15, −10, −5, 0, 5
        // and 10 degrees; pitch and roll stay unchanged.
        Quaternion obj_Rotation = Quaternion.Euler(new Vector3(eulers.x, transform.eulerAngles.y - m_Angles * 0.5f + m_Angles / m_lineNums * _tag, transform.eulerAngles.z));
        return obj_Rotation;
    }

    //移除自身对象
    void RemoveSelf()
    {
        // Destroying the object triggers OnDestroy, which unregisters the event handlers.
        Destroy(gameObject);
    }
}
