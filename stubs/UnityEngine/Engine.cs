// Stand-in for Unity's player loop (not Unity API): StandIn.Engine runs frames, the life cycle, coroutines, Invoke, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        // Set by the host or a test: called by Application.LoadLevel(Async) with the scene name after the old roots are
        // destroyed; builds the new scene's root objects.
        public static Action<string> SceneTable;

        // DOTween's hook: raised each Tick after coroutines and Invoke, before LateUpdate, with the scaled delta.
        public static event Action<float> TweenUpdate;

        // Set by Application.Quit(); the host stops running frames.
        public static bool QuitRequested;

        // Exceptions thrown by game code that the engine called (they are logged and the frame goes on, as in Unity).
        public static readonly List<Exception> Errors = new List<Exception>();

        internal const float FixedDeltaTime = 0.02f;
        private const int MaxFixedSteps = 100;

        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static int s_frame;
        internal static double s_time;
        internal static double s_realtime;
        internal static float s_deltaTime;
        internal static float s_timeScale = 1f;
        internal static bool s_inFixed;
        internal static string s_loadedLevelName = "";

        private static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> s_pendingStart = new List<Behaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<Object> s_pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_sceneLoads = new List<KeyValuePair<string, AsyncOperation>>();
        private static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
        private static readonly List<Action> s_input = new List<Action>();
        private static double s_fixedTime;
        private static bool s_inTick;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double At;
            public float Rate;
            public bool Repeat;
        }

        // Runs one frame of the given real seconds.
        public static void Tick(float seconds)
        {
            if (s_inTick)
            {
                throw new InvalidOperationException("StandIn.Engine.Tick called from inside a frame");
            }
            s_inTick = true;
            try
            {
                s_frame++;
                s_realtime += seconds;
                // Unity clamps deltaTime to Time.maximumDeltaTime, but here the whole real step is
                // used, so a 2-second frame at time scale 1 moves time forward by 2.
                s_deltaTime = seconds * s_timeScale;
                s_time += s_deltaTime;
                s_behaviours.RemoveAll(b => b.m_destroyed);

                RunStarts();
                for (int step = 0; s_fixedTime + FixedDeltaTime <= s_time; step++)
                {
                    // Unity bounds this catch-up through its maximum allowed timestep instead.
                    // Here the loop stops after 100 fixed steps and drops the rest of the lag by
                    // moving fixed time up to the frame's time, so a 3-second frame at 0.02 runs
                    // 100 FixedUpdates, not 150.
                    if (step == MaxFixedSteps)
                    {
                        s_fixedTime = s_time;
                        break;
                    }
                    s_fixedTime += FixedDeltaTime;
                    s_inFixed = true;
                    try { Broadcast(Magic.FixedUpdate); }
                    finally { s_inFixed = false; }
                }
                Action[] inputs = s_input.ToArray();
                s_input.Clear();
                foreach (Action input in inputs)
                {
                    try { input(); }
                    catch (Exception e) { Log(e); }
                }
                Broadcast(Magic.Update);
                RunCoroutines(false);
                RunInvokes();
                // In Unity, DOTween's normal tweens advance inside its own component's Update,
                // among the other behaviours. Here they all advance in this one call, after
                // Update, the coroutines and Invoke.
                Action<float> tween = TweenUpdate;
                if (tween != null)
                {
                    try { tween(s_deltaTime); }
                    catch (Exception e) { Log(e); }
                }
                Broadcast(Magic.LateUpdate);
                RunPosted();
                RunCoroutines(true);
                RunPendingDestroys();
                RunSceneLoads();
                // Prefs are saved at the end of every frame here, whereas Unity writes them only
                // on PlayerPrefs.Save or when the application quits.
                PlayerPrefs.Save();
            }
            finally
            {
                s_inTick = false;
            }
        }

        // Thread-safe: the action runs on the main thread in the next Tick, after LateUpdate.
        public static void Post(Action action)
        {
            if (action != null)
            {
                s_posted.Enqueue(action);
            }
        }

        // The event system's part of the next Tick (a player's tap): the action runs there before the behaviours' Update.
        public static void Input(Action action)
        {
            s_input.Add(action);
        }

        // Counts the resets: what was begun before one (an HTTP reply still in flight) does not reach the new world.
        public static int World { get; private set; }

        // As Post, for work begun in that world; dropped if the engine was reset since.
        public static void Post(int world, Action action)
        {
            Post(() => { if (world == World) action(); });
        }

        // A live root object that behaves as a placeholder (Transform.Find makes its missing children); the components are all added before
        // any of them wakes, as when a scene loads. The game components it is given are all it holds, as a prefab view
        // lists them (GetComponent of another game type finds none).
        public static GameObject Placeholder(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, true, false, null);
            go.m_listed = components.Length > 0;
            if (components.Length > 0)
            {
                go.m_activeSelf = false;
                foreach (Type t in components)
                {
                    go.AddComponent(t);
                }
                go.SetActive(true);
            }
            return go;
        }

        // Destroys every object and forgets starts, coroutines, invokes, posted callbacks (and replies still in flight)
        // and loaded resources; time starts again at 0. PlayerPrefs are written out and read again on next use (as a
        // new start would).
        public static void Reset()
        {
            // again while an OnDestroy made new roots (a singleton asked for on the way out)
            for (int pass = 0; pass < 4 && s_roots.Count > 0; pass++)
            {
                foreach (GameObject root in s_roots.ToArray())
                {
                    DestroyNow(root);
                }
            }
            s_roots.Clear();
            s_behaviours.Clear();
            s_pendingStart.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            s_sceneLoads.Clear();
            s_input.Clear();
            Action dropped;
            while (s_posted.TryDequeue(out dropped)) { }
            World++;
            s_frame = 0;
            s_time = s_realtime = s_fixedTime = 0;
            s_deltaTime = 0f;
            s_timeScale = 1f;
            s_loadedLevelName = "";
            QuitRequested = false;
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Errors.Clear();
        }

        // ---- life cycle ----

        private enum Magic { Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnDestroy }

        private static readonly string[] s_magicNames = Enum.GetNames(typeof(Magic));
        private static readonly Dictionary<Type, MethodInfo[]> s_magic = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        private static MethodInfo MagicMethod(Behaviour b, Magic which)
        {
            Type t = b.GetType();
            MethodInfo[] methods;
            if (!s_magic.TryGetValue(t, out methods))
            {
                methods = new MethodInfo[s_magicNames.Length];
                for (int i = 0; i < methods.Length; i++)
                {
                    methods[i] = FindMethod(t, s_magicNames[i], false);
                }
                s_magic[t] = methods;
            }
            return methods[(int)which];
        }

        // A method of that name at any access level, the most derived first; with oneParameter it may take one argument.
        internal static MethodInfo FindMethod(Type type, string name, bool oneParameter)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name + (oneParameter ? "/1" : "/0"));
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (count == 0 || (oneParameter && count == 1)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        // Calls game code; an exception is logged and kept in Errors.
        internal static object Call(Behaviour target, MethodInfo method, object value)
        {
            try
            {
                object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Log(e);
                return null;
            }
        }

        private static void CallMagic(Behaviour b, Magic which)
        {
            MethodInfo m = MagicMethod(b, which);
            if (m == null)
            {
                return;
            }
            object result = Call(b, m, null);
            // IEnumerator Start() runs as a coroutine.
            if (which == Magic.Start && result is IEnumerator && b is MonoBehaviour)
            {
                StartRoutine((MonoBehaviour)b, (IEnumerator)result);
            }
        }

        private static void Log(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        // Brings the behaviours of go and its children in line with their active state: Awake the first time the
        // object is active, then OnEnable; OnDisable when it stops being active and enabled.
        internal static void Sync(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    SyncBehaviour(b);
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                Sync(child.m_gameObject);
            }
        }

        internal static void SyncBehaviour(Behaviour b)
        {
            if (b.m_destroyed || b.m_gameObject == null)
            {
                return;
            }
            if (!b.m_awoken && b.m_gameObject.activeInHierarchy)
            {
                b.m_awoken = true;
                s_behaviours.Add(b);
                s_pendingStart.Add(b);
                CallMagic(b, Magic.Awake);
            }
            bool active = !b.m_destroyed && b.m_gameObject.activeInHierarchy;
            bool wanted = active && b.m_enabled;
            if (wanted && !b.m_enableCalled)
            {
                b.m_enableCalled = true;
                CallMagic(b, Magic.OnEnable);
            }
            else if (!wanted && b.m_enableCalled)
            {
                b.m_enableCalled = false;
                CallMagic(b, Magic.OnDisable);
            }
            // Deactivating the object (not disabling the script) stops its coroutines.
            if (!active && b is MonoBehaviour)
            {
                StopRoutines((MonoBehaviour)b, null);
            }
        }

        private static void RunStarts()
        {
            foreach (Behaviour b in s_pendingStart.ToArray())
            {
                if (b.m_destroyed)
                {
                    s_pendingStart.Remove(b);
                }
                else if (b.isActiveAndEnabled)
                {
                    s_pendingStart.Remove(b);
                    b.m_started = true;
                    CallMagic(b, Magic.Start);
                }
            }
        }

        private static void Broadcast(Magic which)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (b.m_started && b.isActiveAndEnabled)
                {
                    CallMagic(b, which);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            owner.m_routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in owner.m_routines.ToArray())
            {
                if (routine == null || co.m_root == routine)
                {
                    Finish(co);
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_done = true;
            co.m_owner.m_routines.Remove(co);
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.
        private static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Log(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Finish(co);
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                co.m_wait = yielded;
                co.m_waitFrame = s_frame;
                WaitForSeconds wait = yielded as WaitForSeconds;
                if (wait != null)
                {
                    co.m_until = s_time + wait.m_seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.m_wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || co.m_waitFrame >= s_frame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return s_time >= co.m_until;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).m_done;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            // Every other yielded value, null included, resumes in the next frame's pass after
            // Update. Unlike Unity, nothing here resumes a routine after FixedUpdate.
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            s_coroutines.RemoveAll(co => co.m_done);
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.m_done && Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate, bool repeat)
        {
            // A repeat rate of 0 or less turns the entry into a single call here, where Unity's
            // InvokeRepeating rejects such a rate with an exception.
            s_invokes.Add(new InvokeEntry { Owner = owner, Method = method, At = s_time + time, Rate = rate, Repeat = repeat && rate > 0f });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Exists(e => ReferenceEquals(e.Owner, owner) && e.Method == method);
        }

        // Each due entry runs once per frame.
        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.Owner.m_destroyed)
                {
                    s_invokes.Remove(e);
                    continue;
                }
                if (s_time < e.At || !s_invokes.Contains(e))
                {
                    continue;
                }
                if (e.Repeat)
                {
                    e.At += e.Rate;
                }
                else
                {
                    s_invokes.Remove(e);
                }
                MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, false);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                }
                else
                {
                    Call(e.Owner, m, null);
                }
            }
        }

        // ---- posted callbacks ----

        private static void RunPosted()
        {
            for (int n = s_posted.Count; n > 0; n--)
            {
                Action action;
                if (!s_posted.TryDequeue(out action))
                {
                    break;
                }
                try { action(); }
                catch (Exception e) { Log(e); }
            }
        }

        // ---- destroy ----

        // Inside a frame Destroy waits for the frame's end; outside one (and DestroyImmediate) it is done at once.
        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null)
            {
                return;
            }
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
                return;
            }
            if (immediate || !s_inTick)
            {
                DestroyNow(obj);
            }
            else if (!obj.m_destroyPending)
            {
                obj.m_destroyPending = true;
                s_pendingDestroy.Add(obj);
            }
        }

        private static bool IsAsset(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            return go != null && go.m_asset;
        }

        private static void RunPendingDestroys()
        {
            for (int round = 0; round < 10 && s_pendingDestroy.Count > 0; round++)
            {
                Object[] batch = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    obj.m_destroyPending = false;
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component)
            {
                DestroyComponent((Component)obj);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        // OnDisable, then OnDestroy for every woken behaviour, then the object and its children are gone.
        private static void DestroyObject(GameObject go)
        {
            go.m_dying = true;
            Sync(go);
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.m_awoken && !b.m_destroyed)
                    {
                        CallMagic(b, Magic.OnDestroy);
                    }
                }
            }
            Transform parent = go.m_transform.m_parent;
            if (parent != null)
            {
                parent.m_children.Remove(go.m_transform);
            }
            else
            {
                s_roots.Remove(go);
            }
            foreach (GameObject g in all)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components)
                {
                    Forget(c);
                }
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                CollectTree(child.m_gameObject, all);
            }
        }

        private static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b.m_enableCalled)
                {
                    b.m_enableCalled = false;
                    CallMagic(b, Magic.OnDisable);
                }
                if (b.m_awoken)
                {
                    CallMagic(b, Magic.OnDestroy);
                }
            }
            c.m_gameObject.m_components.Remove(c);
            Forget(c);
        }

        private static void Forget(Component c)
        {
            c.m_destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopRoutines(mb, null);
                CancelInvoke(mb, null);
            }
        }

        // ---- scenes ----

        // As in Unity a load happens at the end of the frame (the next Tick's when asked outside one). An async load
        // reaches 0.9 there and loads at a frame's end once allowSceneActivation is true.
        internal static void RequestScene(string name, AsyncOperation op)
        {
            s_sceneLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
        }

        private static void RunSceneLoads()
        {
            foreach (KeyValuePair<string, AsyncOperation> load in s_sceneLoads.ToArray())
            {
                AsyncOperation op = load.Value;
                if (op != null)
                {
                    // Progress jumps from its start to 0.9 at the first frame's end, where Unity's
                    // rises as the scene loads over several frames. Once activation is allowed,
                    // the load finishes in that same frame.
                    op.m_progress = Math.Max(op.m_progress, 0.9f);
                    if (!op.allowSceneActivation)
                    {
                        continue;
                    }
                }
                s_sceneLoads.Remove(load);
                LoadScene(load.Key);
                if (op != null)
                {
                    op.m_progress = 1f;
                    op.m_isDone = true;
                }
            }
        }

        private static void LoadScene(string name)
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                if (!root.m_keep)
                {
                    DestroyNow(root);
                }
            }
            s_loadedLevelName = name;
            if (SceneTable != null)
            {
                try { SceneTable(name); }
                catch (Exception e) { Log(e); }
            }
        }
    }
}
