/*
 * Runs delayed and repeating callbacks from one hidden runner object, which the first Add creates
 * and keeps across scene loads. Every public entry point goes through Add, which puts a Timer in
 * the shared static list. The runner's Update counts each timer down, fires the due ones and
 * removes the dead ones. CancelAll and DestroyAll mark and remove entries in that same list, so
 * they also stop timers that are still waiting in the current frame's snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时回调：In 延时执行一次，InSchedule 周期执行。回调在主线程随帧（Update，受 timeScale 影响）执行；
/// 回调所属对象已销毁时跳过。CancelAll 按回调方法名取消。
/// </summary>
public class TimerUtil : MonoBehaviour
{
    public class Callback
    {
        public Action m_action;
        public Callback(Action action) { m_action = action; }
    }

    public class ArgCallback
    {
        public Action<object> m_action;
        public ArgCallback(Action<object> action) { m_action = action; }
    }

    class Timer
    {
        public float m_time;      //剩余时间
        public float m_interval;  //周期，<0 表示只执行一次
        public Delegate m_func;
        public object m_arg;
        /// <summary>
        /// Set when a timer has fired its last time, was cancelled, or lost its owner. Update skips
        /// dead entries and removes them at the end of the frame.
        /// </summary>
        public bool m_dead;
    }

    /// <summary>
    /// The one instance whose Update drives all timers. OnDestroy clears it, so the next Add builds
    /// a new runner.
    /// </summary>
    static TimerUtil s_runner;
    static readonly List<Timer> s_timers = new List<Timer>();

    public static void In(float delay, Action func)
    {
        Add(delay, -1f, func, null);
    }

    public static void In(float delay, Callback callback)
    {
        Add(delay, -1f, callback.m_action, null);
    }

    public static void In(float delay, Action<object> func, object arg)
    {
        Add(delay, -1f, func, arg);
    }

    public static void In(float delay, ArgCallback callback, object arg)
    {
        Add(delay, -1f, callback.m_action, arg);
    }

    /// <summary>
    /// delay 秒后第一次执行，之后每 interval 秒执行一次，直到 CancelAll/DestroyAll。
    /// </summary>
    public static void InSchedule(float delay, Action func, float interval)
    {
        // A negative interval is raised to 0 and the timer still repeats; with 0 it fires every
        // frame once due, rather than becoming a one-shot.
        Add(delay, Mathf.Max(interval, 0f), func, null);
    }

    /// <summary>
    /// 取消回调方法名为 name 的所有定时器。
    /// </summary>
    public static void CancelAll(string name)
    {
        for (int i = 0; i < s_timers.Count; i++)
        {
            // Matches only the method name, so same-named methods on different objects or classes
            // are all cancelled.
            if (s_timers[i].m_func.Method.Name == name)
            {
                s_timers[i].m_dead = true;
            }
        }
        s_timers.RemoveAll(t => t.m_dead);
    }

    public static void DestroyAll()
    {
        for (int i = 0; i < s_timers.Count; i++)
        {
            // Marking before clearing matters when this is called from a callback: the running
            // Update still holds these timers in its snapshot and will skip them.
            s_timers[i].m_dead = true;
        }
        s_timers.Clear();
    }

    static void Add(float delay, float interval, Delegate func, object arg)
    {
        // A null callback is ignored, so it never creates a runner.
        if (func == null)
        {
            return;
        }
        if (s_runner == null)
        {
            GameObject go = new GameObject("TimerUtil");
            DontDestroyOnLoad(go);
            s_runner = go.AddComponent<TimerUtil>();
        }
        Timer t = new Timer();
        t.m_time = delay;
        t.m_interval = interval;
        t.m_func = func;
        t.m_arg = arg;
        s_timers.Add(t);
    }

    void Update()
    {
        // Any extra TimerUtil component does nothing. Only the registered runner advances timers,
        // so each timer is counted down once per frame.
        if (s_runner != this)
        {
            return;
        }
        float dt = Time.deltaTime;
        // 回调里可能再加定时器，只处理本帧开始时已有的
        Timer[] timers = s_timers.ToArray();
        for (int i = 0; i < timers.Length; i++)
        {
            Timer t = timers[i];
            if (t.m_dead)
            {
                continue;
            }
            t.m_time -= dt;
            if (t.m_time > 0f)
            {
                continue;
            }
            // One-shot timers are marked dead before their callback runs, so a callback that
            // re-adds itself or throws does not make this entry fire again.
            if (t.m_interval < 0f)
            {
                t.m_dead = true;
            }
            else
            {
                // Repeating timers carry the overshoot into the next period, but a shortfall
                // bigger than one interval is clamped to 0. With interval 0.5, 0.1 s left and a 1
                // s frame, the time becomes -0.4 and then 0. The timer fires now and again next
                // frame; it does not replay every missed period.
                t.m_time += t.m_interval;
                if (t.m_time < 0f)
                {
                    t.m_time = 0f;
                }
            }
            UnityEngine.Object owner = t.m_func.Target as UnityEngine.Object;
            // A destroyed Unity object compares equal to null even though the reference is still
            // set. The is-check limits this test to Unity-object targets, so static methods and
            // plain C# targets are never dropped here.
            if (t.m_func.Target is UnityEngine.Object && owner == null)
            {
                t.m_dead = true;
                continue;
            }
            // Timers added with an argument are called with the stored m_arg; all others were
            // stored as a parameterless Action.
            if (t.m_func is Action<object>)
            {
                ((Action<object>)t.m_func)(t.m_arg);
            }
            else
            {
                ((Action)t.m_func)();
            }
        }
        s_timers.RemoveAll(x => x.m_dead);
    }

    void OnDestroy()
    {
        if (s_runner == this)
        {
            s_runner = null;
            // Pending timers are thrown away together with the runner, since no other instance
            // would run them.
            s_timers.Clear();
        }
    }
}
