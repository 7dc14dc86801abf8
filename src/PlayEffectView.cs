/*
 * Spawns a visual effect by id. The id is looked up in EnemyEffectSheet.EffectSheet to get a
 * Resources path, and the prefab is loaded, instantiated and placed according to the overload. An
 * unknown id spawns nothing, and the GameObject-returning overloads then return null. Each
 * overload that takes detime passes the static Destroy to TimerUtil.In with that delay.
 */
using UnityEngine;
internal class PlayEffectView  {

    

    public static void Play(string id, float detime, Transform trans, Quaternion rot)
    {
        string path = "";
        if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
        {
            // Resources.Load returns null when no asset exists at the path, and Instantiate then
            // throws, so each sheet entry must name an existing prefab.
            GameObject obj = Object.Instantiate(Resources.Load<Object>(path)) as GameObject;
            obj.transform.position = trans.position;
            obj.transform.rotation = rot;
            // Setting forward after rotation replaces that rotation, so the final facing follows
            // trans.forward.
            obj.transform.forward = trans.forward;
            TimerUtil.In(detime, Destroy, obj);
        }
    }

    public static GameObject Play(string id, float detime, Vector3 pos, Quaternion rot, Transform parent)
    {
        string path = "";
        if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
        {
            GameObject obj = Object.Instantiate(Resources.Load<Object>(path)) as GameObject;
            obj.transform.SetParent(parent);
            obj.transform.localPosition = pos;
            obj.transform.localRotation = rot;
            TimerUtil.In(detime, Destroy, obj);
            // The returned object is destroyed after detime, so callers that keep the reference
            // must check whether it has been destroyed.
            return obj;
        }
        return null;
    }


    /// <summary>
    /// Unlike the other overloads, no timer is set here, so the caller owns the effect and must
    /// destroy it.
    /// </summary>
    public static GameObject Play(string id, Vector3 pos, Quaternion rot, Transform parent)
    {
        string path = "";
        if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
        {
            GameObject obj = Object.Instantiate(Resources.Load<Object>(path)) as GameObject;
            obj.transform.SetParent(parent);
            obj.transform.localPosition = pos;
            obj.transform.localRotation = rot;
            return obj;
        }
        return null;
    }

    public static void Play(string id, float detime, Vector3 position, Transform t)
    {
        string path = "";
        if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
        {
            GameObject obj = Object.Instantiate(Resources.Load<Object>(path)) as GameObject;
            obj.transform.position = position;
            obj.transform.LookAt(t);
            TimerUtil.In(detime, Destroy, obj);
        }
    }

    public static void Play(string id, float detime, Vector3 position, Vector3 t)
    {
        string path = "";
        if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
        {
            GameObject obj = Object.Instantiate(Resources.Load<Object>(path)) as GameObject;
            obj.transform.position = position;
            obj.transform.LookAt(t);
            TimerUtil.In(detime, Destroy, obj);
        }
    }

    public static void PlayDirectly(string id, float detime, Vector3 pos, Vector3 t)
    {
        string path = "";
        if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
        {
            GameObject obj = Object.Instantiate(Resources.Load<Object>(path)) as GameObject;
            Vector3 _t = t;
            // The target is moved to pos.y so the effect faces horizontally: pos (0,1,0) and t
            // (3,5,4) give forward (3,0,4).
            _t.y = pos.y;
            Vector3 forward = _t - pos;
            obj.transform.forward = forward;
            obj.transform.position = pos;
            TimerUtil.In(detime, Destroy, obj);
        }
    }

    /// <summary>
    /// Takes object so it can be handed to TimerUtil.In with obj as the argument, and casts back to
    /// GameObject before destroying it.
    /// </summary>
    static void Destroy(object obj)
    {
        Object.Destroy((GameObject)obj);
    }
}
