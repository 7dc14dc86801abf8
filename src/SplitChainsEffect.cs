/*
 * Draws light chains from this object to each target enemy that has a clear line of sight. The
 * MSG_CREAFESKILLEFFECT target message delivers the SkillInfo. ShowEffect then resolves each
 * target to its EnemyModel root and sphere-casts from here to the enemy's first body point. For
 * each clear path, CreateEffect loads the effect prefab and sends it MSG_SINGLELIGHTCHAIN with the
 * SkillInfo. The object removes itself one second after the skill duration.
 */
using LogSystem;
using UnityEngine;

public class SplitChainsEffect : MonoBehaviour
{
    private SkillInfo m_skillInfo;
    private Transform m_transform;

    // Use this for initialization
    void Awake()
    {
        m_transform = transform;
        RegisterAllMessage();
    }

    void RegisterAllMessage()
    {
        // Registered in Awake so a message sent right after spawning, before Start, still reaches
        // the handler.
        vp_TargetEvent<GameDefine.MessageType, System.Object>.Register(gameObject, "TargetMessageType", EventMessageHandle);
    }

    void OnDestroy()
    {
        UnRegisterAllMessage();
    }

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
        return true;
    }

    private void EventMessageHandle(GameDefine.MessageType _msgType, System.Object _arg)
    {
        switch (_msgType)
        {
            case GameDefine.MessageType.MSG_CREAFESKILLEFFECT:
                {
                    m_skillInfo = (SkillInfo)_arg;
                    if (m_skillInfo == null)
                    {
                        UnityEngine.Debug.Log("m_skillInfo is null");
                    }
                    ShowEffect();
                }
                break;
        }
    }

    private void ShowEffect()
    {
        // Null entries in the target list and targets whose root lacks an EnemyModel are skipped.
        for (int i = 0; i < m_skillInfo.m_TargetTraList.Count; i++)
        {
            if (m_skillInfo.m_TargetTraList[i] != null)
            {
                GameObject eb = ColliderCache.Instance.GetRootDamages(m_skillInfo.m_TargetTraList[i].gameObject);
                EnemyModel enemy_fight = eb.GetComponent<EnemyModel>();
                if (null == enemy_fight)
                {
                    continue;
                }
                // The line of sight is checked to BodyPoint[0], so each enemy is expected to have
                // at least one body point.
                bool bl = CheckBarriers(m_transform.position, enemy_fight.BodyPoint[0].transform.position);
                if (bl)
                {
                    //创建光链
                    CreateEffect(m_skillInfo, enemy_fight.transform);
                }

            }
            
        }
        // Removal waits for the skill duration plus 1 s, e.g. 3 s gives 4 s, and is scheduled even
        // when no chain was made.
        TimerUtil.In((float)m_skillInfo.m_skill_duration + 1f, RemoveSelf);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject CreateEffect(SkillInfo _efinfo, Transform _orgPt)
    {
        // An empty prefab name is only logged, and loading still goes ahead with the bare
        // "effect/" path.
        if (_efinfo.mres_prefab_name.Equals(string.Empty))
        {
            UnityEngine.Debug.Log("prefab name is null !");
        }
        GameObject ef_res = Resources.Load("effect/" + _efinfo.mres_prefab_name) as GameObject;
        if (ef_res == null)
        {
            UnityEngine.Debug.Log("ef_res is null !");
            return null;
        }
        GameObject ef_Obj = Instantiate(ef_res) as GameObject;
        if (ef_Obj == null)
        {
            UnityEngine.Debug.Log("ef_Obj is null !");
            return null;
        }
        ef_Obj.transform.position = m_transform.position;
        // This target's chest point and this object's transform are written into the shared
        // SkillInfo just before the send; the next target overwrites them.
        _efinfo.m_tarPosition = GetBodypoint(_orgPt.gameObject).transform.position;
        _efinfo.m_ReleaseTransform = m_transform;

        vp_TargetEvent<GameDefine.MessageType, System.Object>.Send(ef_Obj.gameObject, "TargetMessageType", GameDefine.MessageType.MSG_SINGLELIGHTCHAIN, _efinfo, vp_TargetEventOptions.DontRequireReceiver);
        return ef_Obj;
    }

    //检查是不是胸口
    GameObject GetBodypoint(GameObject _Obj)
    {
        EnemyModel enemy_fight = _Obj.GetComponent<EnemyModel>();
        if (enemy_fight != null)
        {
            return enemy_fight.BodyPoint[0].gameObject;
        }
        return null;
    }

    bool CheckBarriers(Vector3 _org, Vector3 _tar)
    {
        // The sphere cast has a 0.05 radius along the segment on the BulletBlockers layers. Hits
        // whose root has an EnemyModel are passed over, and any other hit returns false. No hits
        // means a clear path.
        Vector3 v3Dir = (_tar - _org).normalized;
        float fDistance = Vector3.Distance(_org, _tar);
        Ray ray = new Ray(_org, v3Dir);
        RaycastHit[] hitList = Physics.SphereCastAll(ray, 0.05f, fDistance, Layers.Mask.BulletBlockers);

        for (int i = 0; i < hitList.Length; i++)
        {
            GameObject eb = ColliderCache.Instance.GetRootDamages(hitList[i].collider.gameObject);
            if (eb != null)
            {
                EnemyModel enemy_fight = eb.GetComponent<EnemyModel>();
                if (enemy_fight != null)
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    //移除自身对象
    void RemoveSelf()
    {
        // Destroying the object triggers OnDestroy, which unregisters the target handler.
        Destroy(gameObject);
    }
}
