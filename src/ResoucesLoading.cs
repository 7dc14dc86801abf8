/*
 * Pools effect and enemy GameObjects by name. Spawn pops an idle instance or loads a new one from
 * Resources, and records it in m_spawned. Despawn hides an object, parents it under this object
 * and pushes it onto its name's stack. Enemy model names are also recorded per preload group, so
 * ClearCacheInPool keeps them and only RemoveEnemy destroys them. Pooled objects sit under this
 * object, which survives scene loads, so they outlive the level that made them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源预加载与对象池：读条时预加载关卡的敌人模型和常用特效；战斗中特效从池里取（Instantiate），
/// 用完放回（Remove）；敌人模型死亡后回收（AddModelCache），下次 GetAndSetEnemy 复用。
/// 常驻（DontDestroyOnLoad），第一次取 Instance 时创建。
/// </summary>
public class ResoucesLoading : MonoBehaviour
{
    //特效名（Resources/effect/ 下）
    public static string DIREN_YUJING_HONG = "ef_diren_yujing_hong";     //敌人预警（红）
    public static string DIREN_YUJING_HUANG = "ef_diren_yujing_huang";   //敌人预警（黄）
    public static string BULLET_HOLE = "ef_bullet_hole";                 //弹孔（DecalManager）
    public static string EF_JIANGSHI = "ef_jiangshi_hit";                //僵尸受击
    public static string EF_UAVHURT = "ef_uav_hurt";                     //无人机受击
    public static string ENEMY_SCORE = "EnemyScore";                     //击杀得分
    public static string ENEMYFIREGROUND = "ef_fire_ground";             //燃烧弹地面火
    public static string ENEMYGRENADE = "EnemyGrenade";                  //敌人手雷
    public static string FIREBOMB = "FireBomb";                          //玩家扔的燃烧弹
    public static string GOLDEFFECTIN2D = "GoldEffectIn2D";              //掉落金币（飞向金币栏）
    public static string GRENADE_WARNING_GREEN = "ef_grenade_warning_green"; //落点预警
    public static string RPG_BOMB = "ef_rpg_bomb";                       //火箭弹爆炸
    public static string SHBOSSHiTBOMB = "ef_shboss_hit_bomb";           //Boss 砸地爆炸
    public static string SKILL_WARNNING = "SkillWarnning";               //技能预警
    public static string SKILLBULLET = "SkillBullet";                    //分裂技能子弹
    public static string SPRAYVENOM = "ef_spray_venom";                  //喷毒

    /// <summary>
    /// Only these effects are warmed by LoadPre; the others are loaded on first use.
    /// </summary>
    private static readonly string[] s_preEffects =
    {
        DIREN_YUJING_HONG, DIREN_YUJING_HUANG, EF_JIANGSHI, EF_UAVHURT, ENEMY_SCORE, ENEMYFIREGROUND,
        ENEMYGRENADE, GRENADE_WARNING_GREEN, RPG_BOMB, SHBOSSHiTBOMB, SKILL_WARNNING, SKILLBULLET, SPRAYVENOM,
    };

    private static ResoucesLoading m_instance;
    public static ResoucesLoading Instance
    {
        get
        {
            // The first access builds a host object; OnDestroy clears the field, so a later access
            // builds a new one.
            if (m_instance == null)
            {
                GameObject go = new GameObject("ResoucesLoading");
                // Keeps the pool and all idle objects under it alive across scene loads.
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<ResoucesLoading>();
            }
            return m_instance;
        }
    }

    public int PreLoadIdx = 0;   //当前已加载的敌人组
    public float Loaded = 0f;    //敌人加载进度 0..1
    public int EffectCount = 0;  //要预加载的特效数
    public int LoadedEffect = 0; //已预加载的特效数

    // 名字 -> 池中闲置的对象（特效与敌人模型）
    private readonly Dictionary<string, Stack<GameObject>> m_pool = new Dictionary<string, Stack<GameObject>>();
    // 从池中取出（使用中）的对象 -> 名字
    private readonly Dictionary<GameObject, string> m_spawned = new Dictionary<GameObject, string>();
    // 敌人组 -> 该组加载的模型名
    private readonly Dictionary<int, List<string>> m_enemySets = new Dictionary<int, List<string>>();
    // 已建过武器的敌人模型
    private readonly HashSet<GameObject> m_created = new HashSet<GameObject>();

    void OnDestroy()
    {
        // Only the registered instance clears the field, so destroying a second component does not
        // drop the live one.
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    /// <summary>
    /// 预加载敌人组 idx：按当前关卡的敌人预加载表（name, path, count）把模型放进池里。
    /// </summary>
    public void LoadEnemy(int idx)
    {
        // Loading is synchronous, so within one call Loaded goes straight from 0 to 1.
        Loaded = 0f;
        CSVReader csv = GlobalLevelData.Instance.GetEnemyCsv();
        List<string> names;
        if (!m_enemySets.TryGetValue(idx, out names))
        {
            names = new List<string>();
            m_enemySets[idx] = names;
        }
        // With no enemy table the group is registered empty and Loaded still reaches 1.
        int num = csv == null ? 0 : csv.num();
        for (int i = 0; i < num; i++)
        {
            string name = csv.get(i, "name");
            string path = csv.get(i, "path");
            int count = csv.getInt(i, "count");
            // Tops the pool up to count using only idle instances: count 5 with 2 idle creates 3,
            // and instances in use are not counted.
            for (int c = PoolCount(name); c < count; c++)
            {
                // Enemy paths are the path column followed by the name, unlike effects, which go
                // through EffectPath.
                GameObject go = Create(name, path + name);
                if (go != null)
                {
                    // Preloaded objects are pooled directly and never enter m_spawned.
                    Despawn(go, name);
                }
            }
            // A name shared by two groups is listed in both, so RemoveEnemy on either destroys the
            // shared idle models.
            if (!names.Contains(name))
            {
                names.Add(name);
            }
        }
        Loaded = 1.0f;
    }

    /// <summary>
    /// 卸载敌人组 idx 在池里的模型。
    /// </summary>
    public void RemoveEnemy(int idx)
    {
        List<string> names;
        if (!m_enemySets.TryGetValue(idx, out names))
        {
            return;
        }
        for (int i = 0; i < names.Count; i++)
        {
            // Only idle instances are destroyed; models in use at this time go into a fresh stack
            // when they are returned later.
            DestroyPooled(names[i]);
        }
        m_enemySets.Remove(idx);
    }

    /// <summary>
    /// 首次进入时预加载常用特效，每个一份。
    /// </summary>
    public void LoadPre()
    {
        EffectCount = s_preEffects.Length;
        LoadedEffect = 0;
        for (int i = 0; i < s_preEffects.Length; i++)
        {
            // Names already pooled are skipped so repeated calls do not pile up copies;
            // LoadedEffect still counts them.
            if (PoolCount(s_preEffects[i]) == 0)
            {
                GameObject go = Create(s_preEffects[i], EffectPath(s_preEffects[i]));
                if (go != null)
                {
                    Despawn(go, s_preEffects[i]);
                }
            }
            LoadedEffect++;
        }
    }

    /// <summary>
    /// 按 enemy 表的 enemy_model 取出（或创建）敌人模型；模型先不激活, 出场时(EnemyBornManager.ActiveEnemy)才激活。
    /// </summary>
    public EnemyModel GetAndSetEnemy(string enemyId)
    {
        // enemy_model 12 gives "enemy12", loaded from actor/enemy/enemy12 when none is idle.
        string name = "enemy" + enemy.Instance().getIntById(enemyId, "enemy_model");
        GameObject go = Spawn(name, "actor/enemy/" + name);
        if (go == null)
        {
            return null;
        }
        // Unparented from the pool object so it sits at the scene root.
        go.transform.SetParent(null);
        go.SetActive(false);
        EnemyModel model = go.GetComponent<EnemyModel>();
        //第一次取出的模型建武器、警示；池里复用的只重设数据
        if (m_created.Add(go))
        {
            // m_created.Add is true only the first time an instance is seen, so CreateEnemy runs
            // once per instance and reuse takes the SetData branch.
            model.CreateEnemy(enemyId);
        }
        else
        {
            model.SetData(enemyId);
        }
        // Runs on both the new and the reused path.
        model.SetEnemyBehavior();
        return model;
    }

    /// <summary>
    /// 敌人模型用完放回池里。
    /// </summary>
    public void AddModelCache(EnemyModel model)
    {
        if (model == null)
        {
            return;
        }
        // A model that did not come from Spawn is destroyed by Remove.
        Remove(model.transform);
    }

    public GameObject Instantiate(string name)
    {
        // Names containing '/' are used as full Resources paths; bare names are looked up under
        // effect/.
        GameObject go = Spawn(name, EffectPath(name));
        if (go != null)
        {
            // Unparented before activation so the effect does not appear under the pool object.
            go.transform.SetParent(null);
            go.SetActive(true);
        }
        return go;
    }

    public GameObject Instantiate(string name, Vector3 position, Quaternion rotation)
    {
        GameObject go = Instantiate(name);
        if (go != null)
        {
            go.transform.position = position;
            go.transform.rotation = rotation;
        }
        return go;
    }

    /// <summary>
    /// 放回池里（隐藏）；不是池里取出的对象直接销毁。
    /// </summary>
    public void Remove(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        GameObject go = trans.gameObject;
        string name;
        // Dropping the entry first means a second Remove of the same object finds it idle and does
        // nothing.
        if (m_spawned.TryGetValue(go, out name))
        {
            m_spawned.Remove(go);
            Despawn(go, name);
        }
        else if (!IsPooled(go))
        {
            // Only objects in no stack are destroyed; an object already idle in the pool is left
            // alone.
            Destroy(go);
        }
    }

    /// <summary>
    /// 把特效从挂点上摘下，放回场景根下。
    /// </summary>
    public void RestParent(Transform trans)
    {
        if (trans != null)
        {
            trans.SetParent(null);
        }
    }

    /// <summary>
    /// 所有使用中的对象放回池里。
    /// </summary>
    public void RemoveAllDespawn()
    {
        // The keys are copied because Remove edits m_spawned during the loop.
        List<GameObject> spawned = new List<GameObject>(m_spawned.Keys);
        for (int i = 0; i < spawned.Count; i++)
        {
            // Objects destroyed elsewhere compare equal to null in Unity and are skipped; Clear
            // then drops their entries.
            if (spawned[i] != null)
            {
                Remove(spawned[i].transform);
            }
        }
        m_spawned.Clear();
    }

    /// <summary>
    /// 清掉池里闲置的特效（敌人模型按组保留，由 RemoveEnemy 卸载）。
    /// </summary>
    public void ClearCacheInPool()
    {
        // Names from every loaded group are kept; a group already removed has no entry, so its
        // names are no longer protected.
        List<string> keep = new List<string>();
        foreach (List<string> names in m_enemySets.Values)
        {
            keep.AddRange(names);
        }
        List<string> keys = new List<string>(m_pool.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (!keep.Contains(keys[i]))
            {
                DestroyPooled(keys[i]);
            }
        }
    }

    static string EffectPath(string name)
    {
        // "ef_rpg_bomb" becomes "effect/ef_rpg_bomb", while "ui/x" is used as it is.
        return name.IndexOf('/') >= 0 ? name : "effect/" + name;
    }

    int PoolCount(string name)
    {
        Stack<GameObject> stack;
        return m_pool.TryGetValue(name, out stack) ? stack.Count : 0;
    }

    bool IsPooled(GameObject go)
    {
        foreach (Stack<GameObject> stack in m_pool.Values)
        {
            if (stack.Contains(go))
            {
                return true;
            }
        }
        return false;
    }

    GameObject Create(string name, string path)
    {
        // A missing resource logs an error and returns null, which callers treat as nothing to
        // spawn or pool.
        Object res = Resources.Load(path);
        if (res == null)
        {
            LogSystem.Logger.LogError("ResoucesLoading: no resource " + path);
            return null;
        }
        // A loaded asset that is not a GameObject yields null here.
        GameObject go = Object.Instantiate(res) as GameObject;
        if (go != null)
        {
            // Renamed to the pool key, which also drops Unity's "(Clone)" suffix.
            go.name = name;
        }
        return go;
    }

    GameObject Spawn(string name, string path)
    {
        GameObject go = null;
        Stack<GameObject> stack;
        if (m_pool.TryGetValue(name, out stack))
        {
            // Pops past null entries, skipping instances destroyed while idle.
            while (stack.Count > 0 && go == null)
            {
                go = stack.Pop();
            }
        }
        if (go == null)
        {
            go = Create(name, path);
        }
        if (go != null)
        {
            // Recorded as in use under its pool name, whether it came from the stack or was newly
            // created.
            m_spawned[go] = name;
        }
        return go;
    }

    void Despawn(GameObject go, string name)
    {
        // Hidden before being reparented under the pool object.
        go.SetActive(false);
        // Parenting under this object lets idle objects survive scene loads with it.
        go.transform.SetParent(transform);
        Stack<GameObject> stack;
        if (!m_pool.TryGetValue(name, out stack))
        {
            stack = new Stack<GameObject>();
            m_pool[name] = stack;
        }
        // Prevents pushing the same object twice, which would hand it out to two users.
        if (!stack.Contains(go))
        {
            stack.Push(go);
        }
    }

    void DestroyPooled(string name)
    {
        Stack<GameObject> stack;
        if (!m_pool.TryGetValue(name, out stack))
        {
            return;
        }
        while (stack.Count > 0)
        {
            GameObject go = stack.Pop();
            if (go != null)
            {
                Destroy(go);
            }
        }
        // Removing the key makes PoolCount report 0, so a later preload rebuilds the stack.
        m_pool.Remove(name);
    }
}
