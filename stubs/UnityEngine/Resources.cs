// Stand-in for UnityEngine.Resources (Unity engine): loads Resources/<path>.* beside the program: text files, prefab views, or blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // .txt/.csv/.json/.bytes files are TextAssets. A prefab view <path>.prefab is plain text, one line per object,
    // "child/path: Component, Component" (the root's path empty; '#' starts a comment line; "Component(field=value; …)"
    // sets inspector values, "layer=N" the object's layer, "position=x y z" its local position, "onClick=target/path:Component.Method(argument)" a persistent
    // call on an event of the object's components; a path starting with '-' marks an object saved inactive), and
    // loads as a template GameObject. A path with no file gives a blank placeholder of the asked type, named after the path.
    public sealed class Resources
    {
        private static readonly string[] s_textExtensions = { ".txt", ".csv", ".json", ".bytes" };
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            bool wantObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            bool wantText = type == typeof(Object) || type == typeof(TextAsset);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string objectKey = "object:" + path, textKey = "text:" + path;
            Object asset = null;
            if (wantObject && !s_cache.TryGetValue(objectKey, out asset) && File.Exists(file + ".prefab"))
            {
                s_cache[objectKey] = asset = LoadView(name, file + ".prefab");
            }
            if (asset == null && wantText && !s_cache.TryGetValue(textKey, out asset))
            {
                foreach (string ext in s_textExtensions)
                {
                    if (File.Exists(file + ext))
                    {
                        s_cache[textKey] = asset = new TextAsset(name, File.ReadAllBytes(file + ext));
                        break;
                    }
                }
            }
            // Unity's Resources.Load returns null for a path with no asset; here a cached blank
            // placeholder comes back instead, and null only when no instance of the asked type can
            // be made.
            if (asset == null)
            {
                string key = wantObject ? objectKey : wantText ? textKey : "blank:" + type.FullName + ":" + path;
                if (!s_cache.TryGetValue(key, out asset))
                {
                    s_cache[key] = asset = Blank(name, wantObject ? typeof(GameObject) : type);
                }
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the cache keeps every loaded asset; the operation is
            // returned already done, where Unity unloads unreferenced assets asynchronously.
            AsyncOperation op = new AsyncOperation();
            op.m_progress = 1f;
            op.m_isDone = true;
            return op;
        }

        internal static void ClearCache() { s_cache.Clear(); }

        private static Object Blank(string name, Type type)
        {
            if (type == typeof(GameObject))
            {
                return new GameObject(name, true, true, null);
            }
            if (type.IsAbstract)
            {
                return null;
            }
            try
            {
                Object blank = (Object)Activator.CreateInstance(type, true);
                blank.name = name;
                return blank;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        // Objects are made first; components go on the deepest objects first, so that a field of a parent's component
        // named after a child finds that child with its components.
        private static GameObject LoadView(string name, string file)
        {
            GameObject root = new GameObject(name, true, true, null);
            List<KeyValuePair<GameObject, string[]>> lines = new List<KeyValuePair<GameObject, string[]>>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                bool inactive = path.StartsWith("-");
                path = inactive ? path.Substring(1).Trim() : path;
                GameObject go = path.Length == 0 ? root : root.transform.FindPath(path, true).gameObject;
                go.m_activeSelf = go.m_activeSelf && !inactive;
                go.m_listed = true;
                if (colon >= 0)
                {
                    lines.Add(new KeyValuePair<GameObject, string[]>(go, line.Substring(colon + 1).Split(',')));
                }
            }
            List<KeyValuePair<GameObject, string>> events = new List<KeyValuePair<GameObject, string>>();
            foreach (KeyValuePair<GameObject, string[]> line in lines.OrderByDescending(l => Depth(l.Key)))
            {
                foreach (string part in line.Value)
                {
                    string typeName = part.Trim();
                    int eq = typeName.IndexOf('=');
                    if (eq > 0 && !typeName.StartsWith("layer=") && !typeName.StartsWith("position=") && (typeName.IndexOf('(') < 0 || eq < typeName.IndexOf('(')))
                    {
                        events.Add(new KeyValuePair<GameObject, string>(line.Key, typeName));
                        continue;
                    }
                    string values = null;
                    int paren = typeName.IndexOf('(');
                    if (paren > 0)
                    {
                        values = typeName.Substring(paren + 1).TrimEnd(')');
                        typeName = typeName.Substring(0, paren).Trim();
                    }
                    if (typeName.StartsWith("layer="))
                    {
                        line.Key.layer = int.Parse(typeName.Substring(6));
                        continue;
                    }
                    if (typeName.StartsWith("position="))
                    {
                        float[] xyz = typeName.Substring(9).Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                        line.Key.transform.localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
                        continue;
                    }
                    if (typeName.Length == 0)
                    {
                        continue;
                    }
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogWarning("Prefab view " + file + ": no component type " + typeName);
                    }
                    else
                    {
                        Component c = line.Key.FindComponent(type) ?? line.Key.AddComponent(type);
                        SetValues(c, values);
                    }
                }
            }
            foreach (KeyValuePair<GameObject, string> e in events)
            {
                Wire(root, e.Key, e.Value, file);
            }
            return root;
        }

        // "onClick=target/path:Component.Method(argument)": a persistent call on the object's event named onClick (a
        // field or property of one of its components), to the method of the component on the target (path from the root);
        // "GameObject" for the component calls the target object itself (e.g. GameObject.SetActive(false)).
        private static void Wire(GameObject root, GameObject go, string spec, string file)
        {
            int eq = spec.IndexOf('='), colon = spec.IndexOf(':', eq), dot = spec.IndexOf('.', colon), paren = spec.IndexOf('(', dot);
            string eventName = spec.Substring(0, eq).Trim(), path = spec.Substring(eq + 1, colon - eq - 1).Trim();
            string method = (paren < 0 ? spec.Substring(dot + 1) : spec.Substring(dot + 1, paren - dot - 1)).Trim();
            string argument = paren < 0 ? null : spec.Substring(paren + 1).TrimEnd(')').Trim();
            GameObject target = path.Length == 0 ? root : root.transform.FindPath(path, true).gameObject;
            string typeName = spec.Substring(colon + 1, dot - colon - 1).Trim();
            Type type = FindType(typeName);
            // the target object itself (GameObject.SetActive) or one of its components
            Object component = typeName == "GameObject" ? target : type == null ? null : target.FindComponent(type);
            Events.UnityEventBase unityEvent = null;
            foreach (Component c in go.m_components)
            {
                PropertyInfo p = c.GetType().GetProperty(eventName);
                FieldInfo f = c.GetType().GetField(eventName);
                unityEvent = unityEvent ?? (p != null ? p.GetValue(c, null) : f != null ? f.GetValue(c) : null) as Events.UnityEventBase;
            }
            if (component == null || unityEvent == null)
            {
                Debug.LogWarning("Prefab view " + file + ": can't wire " + spec);
                return;
            }
            unityEvent.AddPersistentListener(component, method, argument == "" ? null : argument);
        }

        // "field=value; field=value": inspector values of plain fields (numbers, strings, bools, enums); an object field
        // (GameObject or component) takes the Resources path of the prefab it refers to, as Unity's inspector holds one.
        private static void SetValues(Component c, string values)
        {
            if (string.IsNullOrEmpty(values))
            {
                return;
            }
            foreach (string pair in values.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                FieldInfo f = c.GetType().GetField(pair.Substring(0, eq).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                string v = pair.Substring(eq + 1).Trim();
                f.SetValue(c, typeof(Object).IsAssignableFrom(f.FieldType) ? Load(v, f.FieldType) : f.FieldType.IsEnum ? Enum.Parse(f.FieldType, v)
                    : Convert.ChangeType(v, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        private static int Depth(GameObject go)
        {
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                depth++;
            }
            return depth;
        }

        // A component type by name: the game's (Assembly-CSharp) first, then the stand-ins' (UnityEngine.* preferred).
        private static Type FindType(string name)
        {
            Type found;
            if (s_types.TryGetValue(name, out found))
            {
                return found;
            }
            Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp");
            if (game == null)
            {
                try { game = Assembly.Load("Assembly-CSharp"); }
                catch (IOException) { }
            }
            foreach (Assembly assembly in new[] { game, typeof(Object).Assembly })
            {
                if (assembly == null)
                {
                    continue;
                }
                int best = 0;
                foreach (Type t in Types(assembly))
                {
                    if (!typeof(Component).IsAssignableFrom(t) || (t.Name != name && t.FullName != name))
                    {
                        continue;
                    }
                    string ns = t.Namespace ?? "";
                    int score = t.FullName == name ? 3 : ns.Length == 0 || ns.StartsWith("UnityEngine") ? 2 : 1;
                    if (score > best)
                    {
                        best = score;
                        found = t;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_types[name] = found;
            return found;
        }

        private static Type[] Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
