// Stand-in for UnityEngine.Object (Unity engine): name, Instantiate, Destroy, Find…OfType; a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        private string m_name;
        internal bool m_destroyed;
        internal bool m_destroyPending;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, true, position, rotation); }

        // Destroyed at the end of the frame (at once when no frame is running).
        public static void Destroy(Object obj) { Engine.Destroy(obj, false); }

        public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }

        // Works on root objects, as in Unity.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            // Marks a child object too, with no warning; Unity warns and keeps only root objects.
            if (go != null)
            {
                go.m_keep = true;
            }
        }

        // Components (or GameObjects) on live, active objects.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in Engine.s_roots.ToArray())
            {
                Collect(root, type, found);
            }
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        private static void Collect(GameObject go, Type type, List<Object> found)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            if (type.IsInstanceOfType(go))
            {
                found.Add(go);
            }
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    found.Add(c);
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                Collect(child.m_gameObject, type, found);
            }
        }

        // A GameObject (or a component's GameObject) is copied with its children and components; the copy's serialized
        // fields point into the copy where the original's pointed into the original. Other objects are copied shallowly.
        private static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component comp = original as Component;
            GameObject src = comp != null ? comp.gameObject : original as GameObject;
            if (src == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.m_destroyPending = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            clone.name = src.name + "(Clone)";
            clone.m_transform.m_localPosition = placed ? position : src.m_transform.position;
            clone.m_transform.m_localRotation = placed ? rotation : src.m_transform.rotation;
            GameObject.SetLive(clone);
            Engine.s_roots.Add(clone);
            Engine.Sync(clone);
            return comp != null ? map[comp] : clone;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in ComponentFields(from.GetType()))
            {
                object value;
                if (Copied(f) && CopyValue(f.GetValue(from), map, 0, out value))
                {
                    f.SetValue(to, value);
                }
            }
        }

        // The fields a component type declares, with those of its base types below MonoBehaviour, Behaviour and Component.
        internal static IEnumerable<FieldInfo> ComponentFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        // Unity serializes a field that is public or [SerializeField], and neither readonly nor [NonSerialized]; with
        // anyAccess a private field counts too.
        internal static bool Serialized(FieldInfo f, bool anyAccess = false)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (anyAccess || f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        // Unity copies serialized fields. The stand-ins' own state (fields declared in this assembly) is copied whole,
        // except delegates.
        private static bool Copied(FieldInfo f)
        {
            return !typeof(Delegate).IsAssignableFrom(f.FieldType) && Serialized(f, f.DeclaringType.Assembly == typeof(Object).Assembly);
        }

        // False when Unity would not serialize the value: the copy keeps what its constructor gave it.
        private static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // A null stays null here, even in a field of a [Serializable] class type, which
            // Unity's serializer fills with a new instance.
            if (value == null || value is string)
            {
                return true;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type t = value.GetType();
            if (t.IsValueType)
            {
                return true;
            }
            if (depth > 8)
            {
                return false;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    return false;
                }
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    CopyValue(array.GetValue(i), map, depth + 1, out item);
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object element in (IList)value)
                {
                    object item;
                    CopyValue(element, map, depth + 1, out item);
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
            {
                object copy;
                try { copy = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object item;
                        if (Copied(f) && CopyValue(f.GetValue(value), map, depth + 1, out item))
                        {
                            f.SetValue(copy, item);
                        }
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
