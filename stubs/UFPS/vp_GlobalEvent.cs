// Stand-in for UFPS (Opsive) vp_GlobalEvent: global events by name, one table per signature.
using System;
using System.Collections.Generic;

public delegate void vp_GlobalCallback();
public delegate void vp_GlobalCallback<T>(T arg1);
public delegate void vp_GlobalCallback<T, U>(T arg1, U arg2);
public delegate void vp_GlobalCallback<T, U, V>(T arg1, U arg2, V arg3);
public delegate R vp_GlobalCallbackReturn<R>();
public delegate R vp_GlobalCallbackReturn<T, R>(T arg1);

/// <summary>Callbacks by event name; Send with no listener does nothing.</summary>
internal static class vp_GlobalEventTable<D> where D : Delegate
{
    static readonly Dictionary<string, D> s_callbacks = new Dictionary<string, D>();

    public static void Register(string name, D callback)
    {
        if (name == null) throw new ArgumentNullException("name");
        if (callback == null) throw new ArgumentNullException("callback");
        D old;
        s_callbacks.TryGetValue(name, out old);
        s_callbacks[name] = (D)Delegate.Combine(old, callback);
    }

    public static void Unregister(string name, D callback)
    {
        if (name == null) throw new ArgumentNullException("name");
        D old;
        if (callback == null || !s_callbacks.TryGetValue(name, out old)) return;
        D rest = (D)Delegate.Remove(old, callback);
        if (rest == null) s_callbacks.Remove(name);
        else s_callbacks[name] = rest;
    }

    public static D Get(string name)
    {
        if (name == null) throw new ArgumentNullException("name");
        D callback;
        s_callbacks.TryGetValue(name, out callback);
        return callback;
    }
}

public static class vp_GlobalEvent
{
    public static void Register(string name, vp_GlobalCallback callback) { vp_GlobalEventTable<vp_GlobalCallback>.Register(name, callback); }
    public static void Unregister(string name, vp_GlobalCallback callback) { vp_GlobalEventTable<vp_GlobalCallback>.Unregister(name, callback); }

    /// <summary>
    /// UFPS's Send also takes a vp_GlobalEventMode that can make a missing listener an error, but
    /// this stub has no such argument and ignores a missing listener.
    /// </summary>
    public static void Send(string name)
    {
        vp_GlobalCallback callback = vp_GlobalEventTable<vp_GlobalCallback>.Get(name);
        if (callback != null) callback();
    }
}

public static class vp_GlobalEvent<T>
{
    public static void Register(string name, vp_GlobalCallback<T> callback) { vp_GlobalEventTable<vp_GlobalCallback<T>>.Register(name, callback); }
    public static void Unregister(string name, vp_GlobalCallback<T> callback) { vp_GlobalEventTable<vp_GlobalCallback<T>>.Unregister(name, callback); }

    public static void Send(string name, T arg1)
    {
        vp_GlobalCallback<T> callback = vp_GlobalEventTable<vp_GlobalCallback<T>>.Get(name);
        if (callback != null) callback(arg1);
    }
}

public static class vp_GlobalEvent<T, U>
{
    public static void Register(string name, vp_GlobalCallback<T, U> callback) { vp_GlobalEventTable<vp_GlobalCallback<T, U>>.Register(name, callback); }
    public static void Unregister(string name, vp_GlobalCallback<T, U> callback) { vp_GlobalEventTable<vp_GlobalCallback<T, U>>.Unregister(name, callback); }

    public static void Send(string name, T arg1, U arg2)
    {
        vp_GlobalCallback<T, U> callback = vp_GlobalEventTable<vp_GlobalCallback<T, U>>.Get(name);
        if (callback != null) callback(arg1, arg2);
    }
}

public static class vp_GlobalEvent<T, U, V>
{
    public static void Register(string name, vp_GlobalCallback<T, U, V> callback) { vp_GlobalEventTable<vp_GlobalCallback<T, U, V>>.Register(name, callback); }
    public static void Unregister(string name, vp_GlobalCallback<T, U, V> callback) { vp_GlobalEventTable<vp_GlobalCallback<T, U, V>>.Unregister(name, callback); }

    public static void Send(string name, T arg1, U arg2, V arg3)
    {
        vp_GlobalCallback<T, U, V> callback = vp_GlobalEventTable<vp_GlobalCallback<T, U, V>>.Get(name);
        if (callback != null) callback(arg1, arg2, arg3);
    }
}

/// <summary>Send returns what the listener returns, or default(R) when none listens.</summary>
public static class vp_GlobalEventReturn<R>
{
    public static void Register(string name, vp_GlobalCallbackReturn<R> callback) { vp_GlobalEventTable<vp_GlobalCallbackReturn<R>>.Register(name, callback); }
    public static void Unregister(string name, vp_GlobalCallbackReturn<R> callback) { vp_GlobalEventTable<vp_GlobalCallbackReturn<R>>.Unregister(name, callback); }

    public static R Send(string name)
    {
        vp_GlobalCallbackReturn<R> callback = vp_GlobalEventTable<vp_GlobalCallbackReturn<R>>.Get(name);
        return callback != null ? callback() : default(R);
    }
}

public static class vp_GlobalEventReturn<T, R>
{
    public static void Register(string name, vp_GlobalCallbackReturn<T, R> callback) { vp_GlobalEventTable<vp_GlobalCallbackReturn<T, R>>.Register(name, callback); }
    public static void Unregister(string name, vp_GlobalCallbackReturn<T, R> callback) { vp_GlobalEventTable<vp_GlobalCallbackReturn<T, R>>.Unregister(name, callback); }

    public static R Send(string name, T arg1)
    {
        vp_GlobalCallbackReturn<T, R> callback = vp_GlobalEventTable<vp_GlobalCallbackReturn<T, R>>.Get(name);
        return callback != null ? callback(arg1) : default(R);
    }
}
