// Stand-in for UnityEngine.GameObject (Unity engine): components, active state, Find, tags and layers, and the placeholder objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        // Part of a loaded asset (prefab view or blank): never live, no life cycle, not found by Find.
        internal bool m_asset;
        // Made from a missing or viewed prefab or by StandIn.Engine.Placeholder: Transform.Find makes missing children,
        // GetComponent adds what is asked for, and serialized references left null are filled when a component is added.
        internal bool m_placeholder;
        // Has a line in a prefab view: the view lists its game components, so GetComponent adds only engine ones.
        internal bool m_listed;
        internal bool m_dying;
        internal bool m_keep;
        private int m_layer;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false, null) { }

        internal GameObject(string name, bool placeholder, bool asset, Transform parent)
        {
            this.name = name;
            m_placeholder = placeholder;
            m_asset = asset;
            m_transform = placeholder ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (parent != null)
            {
                m_transform.m_parent = parent;
                parent.m_children.Add(m_transform);
            }
            else if (!asset)
            {
                Engine.s_roots.Add(this);
            }
        }

        public Transform transform { get { return m_transform; } }

        public GameObject gameObject { get { return this; } }

        public int layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        public string tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public bool CompareTag(string tag) { return m_tag == tag; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                return m_activeSelf && !m_asset && !m_dying && !m_destroyed
                    && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = Attach(componentType);
            if (c == null)
            {
                return null;
            }
            if (m_placeholder && !(c is Transform))
            {
                FillReferences(c);
            }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Engine.SyncBehaviour(b);
            }
            return c;
        }

        // Adds without any life-cycle call. A RectTransform takes the place of the Transform, as in Unity.
        internal Component Attach(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(m_transform))
                {
                    return m_transform;
                }
                RectTransform rect = new RectTransform();
                m_transform.ReplaceWith(rect);
                m_transform = rect;
                m_components[0] = rect;
                return rect;
            }
            if (!CanAdd(type))
            {
                Debug.LogError("AddComponent: " + type + " can't be added");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // On a placeholder a missing component is added.
        private Component OrAdd(Component found, Type type)
        {
            if (found == null && m_placeholder && CanAdd(type))
            {
                found = AddComponent(type);
            }
            return found;
        }

        public Component GetComponent(Type type)
        {
            Component found = FindComponent(type);
            return m_listed && type.Assembly != typeof(GameObject).Assembly ? found : OrAdd(found, type);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)OrAdd(FindInChildren(typeof(T), includeInactive), typeof(T));
        }

        public T GetComponentInParent<T>()
        {
            Component found = null;
            for (Transform t = m_transform; t != null && found == null; t = t.m_parent)
            {
                found = t.m_gameObject.FindComponent(typeof(T));
            }
            return (T)(object)OrAdd(found, typeof(T));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(typeof(T), includeInactive, found);
            return found.ToArray();
        }

        private Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !m_activeSelf)
            {
                return null;
            }
            Component c = FindComponent(type);
            for (int i = 0; c == null && i < m_transform.m_children.Count; i++)
            {
                c = m_transform.m_children[i].m_gameObject.FindInChildren(type, includeInactive);
            }
            return c;
        }

        private void CollectInChildren<T>(Type type, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !m_activeSelf)
            {
                return;
            }
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.CollectInChildren(type, includeInactive, found);
            }
        }

        // Calls the method on every MonoBehaviour of this active object.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in m_components.ToArray())
                {
                    MethodInfo m = c is MonoBehaviour && !c.m_destroyed ? Engine.FindMethod(c.GetType(), methodName, true) : null;
                    if (m != null)
                    {
                        received = true;
                        Engine.Call((MonoBehaviour)c, m, value);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // The first active live object of that name ("a/b" is a path from a root).
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject root in Engine.s_roots.ToArray())
            {
                GameObject found;
                if (slash < 0)
                {
                    found = FindActive(root, path);
                }
                else
                {
                    Transform t = root.activeInHierarchy && root.name == path.Substring(0, slash) ? root.m_transform.FindPath(path.Substring(slash + 1), false) : null;
                    found = t != null && t.m_gameObject.activeInHierarchy ? t.m_gameObject : null;
                }
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject go, string name)
        {
            if (!go.m_activeSelf || go.m_destroyed || go.m_dying)
            {
                return null;
            }
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                GameObject found = FindActive(child.m_gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // A copy of the hierarchy with fresh components, not yet live (Object.Instantiate copies the fields and wakes it).
        internal static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.m_placeholder, true, null);
            go.m_activeSelf = src.m_activeSelf;
            go.m_listed = src.m_listed;
            go.m_layer = src.m_layer;
            go.m_tag = src.m_tag;
            if (src.m_transform is RectTransform)
            {
                go.Attach(typeof(RectTransform));
            }
            src.m_transform.CopyLocal(go.m_transform);
            map[src] = go;
            map[src.m_transform] = go.m_transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                if (c is Behaviour)
                {
                    ((Behaviour)copy).m_enabled = ((Behaviour)c).m_enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                if (child.m_gameObject.m_destroyed)
                {
                    continue;
                }
                GameObject childCopy = CopyTree(child.m_gameObject, map);
                childCopy.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(childCopy.m_transform);
            }
            return go;
        }

        internal static void SetLive(GameObject go)
        {
            go.m_asset = false;
            foreach (Transform child in go.m_transform.m_children)
            {
                SetLive(child.m_gameObject);
            }
        }

        private static int s_fillDepth;

        // Serialized references (public or [SerializeField] fields of type GameObject, Transform or a component) left
        // null get a placeholder child named after the field (an existing child of that name is used).
        private static void FillReferences(Component c)
        {
            if (s_fillDepth >= 2)
            {
                return;
            }
            s_fillDepth++;
            try
            {
                foreach (FieldInfo f in ComponentFields(c.GetType()))
                {
                    Type ft = f.FieldType;
                    bool isObject = ft == typeof(GameObject);
                    // A serialized list of art (Sprite[] ...): the prefab's assets, here 16 empty slots.
                    if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 16));
                        continue;
                    }
                    if (!isObject && !typeof(Component).IsAssignableFrom(ft))
                    {
                        continue;
                    }
                    if (!Serialized(f) || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    Transform child = c.m_gameObject.m_transform.FindPath(f.Name, true);
                    object value = isObject ? child.m_gameObject : child.m_gameObject.GetComponent(ft);
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
            finally
            {
                s_fillDepth--;
            }
        }
    }
}
