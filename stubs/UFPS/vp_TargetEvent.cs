// Stand-in for UFPS (Opsive) vp_TargetEvent: events sent to one target object, by name, one table per signature.
using System;
using System.Collections.Generic;

/// <summary>
/// This stub has only these two options, while UFPS also has options that send the event on to the
/// target's children, parents or ancestors.
/// </summary>
public enum vp_TargetEventOptions
{
    Default = 0,
    DontRequireReceiver = 1,
}

/// <summary>Callbacks by target object (its identity) and event name.</summary>
internal static class vp_TargetEventTable<D> where D : Delegate
{
    static readonly Dictionary<object, Dictionary<string, D>> s_targets = new Dictionary<object, Dictionary<string, D>>(ReferenceEqualityComparer.Instance);

    public static void Register(object target, string name, D callback)
    {
        if (target == null) throw new ArgumentNullException("target");
        if (name == null) throw new ArgumentNullException("name");
        if (callback == null) throw new ArgumentNullException("callback");
        Dictionary<string, D> events;
        if (!s_targets.TryGetValue(target, out events))
        {
            events = new Dictionary<string, D>();
            s_targets[target] = events;
        }
        D old;
        events.TryGetValue(name, out old);
        events[name] = (D)Delegate.Combine(old, callback);
    }

    public static void Unregister(object target, string name, D callback)
    {
        Dictionary<string, D> events;
        D old;
        if (target == null || name == null || callback == null) return;
        if (!s_targets.TryGetValue(target, out events) || !events.TryGetValue(name, out old)) return;
        D rest = (D)Delegate.Remove(old, callback);
        if (rest != null) events[name] = rest;
        else
        {
            events.Remove(name);
            if (events.Count == 0) s_targets.Remove(target);
        }
    }

    /// <summary>The callbacks for this target and name; logs an error when there are none and a receiver is required.</summary>
    public static D Get(object target, string name, vp_TargetEventOptions options)
    {
        Dictionary<string, D> events;
        D callback = null;
        if (target != null && s_targets.TryGetValue(target, out events)) events.TryGetValue(name, out callback);
        if (callback == null && (options & vp_TargetEventOptions.DontRequireReceiver) == 0)
            UnityEngine.Debug.LogError("(" + target + ") vp_TargetEvent '" + name + "' has no receiver.");
        return callback;
    }
}

public static class vp_TargetEvent
{
    public static void Register(object target, string eventName, Action callback) { vp_TargetEventTable<Action>.Register(target, eventName, callback); }
    public static void Unregister(object target, string eventName, Action callback) { vp_TargetEventTable<Action>.Unregister(target, eventName, callback); }

    public static void Send(object target, string eventName, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Action callback = vp_TargetEventTable<Action>.Get(target, eventName, options);
        if (callback != null) callback();
    }
}

public static class vp_TargetEvent<T>
{
    public static void Register(object target, string eventName, Action<T> callback) { vp_TargetEventTable<Action<T>>.Register(target, eventName, callback); }
    public static void Unregister(object target, string eventName, Action<T> callback) { vp_TargetEventTable<Action<T>>.Unregister(target, eventName, callback); }

    public static void Send(object target, string eventName, T arg, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Action<T> callback = vp_TargetEventTable<Action<T>>.Get(target, eventName, options);
        if (callback != null) callback(arg);
    }
}

public static class vp_TargetEvent<T, U>
{
    public static void Register(object target, string eventName, Action<T, U> callback) { vp_TargetEventTable<Action<T, U>>.Register(target, eventName, callback); }
    public static void Unregister(object target, string eventName, Action<T, U> callback) { vp_TargetEventTable<Action<T, U>>.Unregister(target, eventName, callback); }

    public static void Send(object target, string eventName, T arg1, U arg2, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Action<T, U> callback = vp_TargetEventTable<Action<T, U>>.Get(target, eventName, options);
        if (callback != null) callback(arg1, arg2);
    }
}

public static class vp_TargetEvent<T, U, V>
{
    public static void Register(object target, string eventName, Action<T, U, V> callback) { vp_TargetEventTable<Action<T, U, V>>.Register(target, eventName, callback); }
    public static void Unregister(object target, string eventName, Action<T, U, V> callback) { vp_TargetEventTable<Action<T, U, V>>.Unregister(target, eventName, callback); }

    public static void Send(object target, string eventName, T arg1, U arg2, V arg3, vp_TargetEventOptions options = vp_TargetEventOptions.Default)
    {
        Action<T, U, V> callback = vp_TargetEventTable<Action<T, U, V>>.Get(target, eventName, options);
        if (callback != null) callback(arg1, arg2, arg3);
    }
}
