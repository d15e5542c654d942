// Stand-in for the Unity engine: objects, components, the scene tree and Instantiate.
// Written from the calls this project makes; it is not Unity and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, pair.Value, map);
            copy.transform.SetParentInternal(parent);
            copy.RefreshActive();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.activeSelf);
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_components)
                if (!(c is Transform))
                    copy.AttachComponent(map[c] = Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.m_children)
                CloneTree(child.gameObject, map).transform.SetParentInternal(copy.transform);
            return copy;
        }

        // Copies what Unity would serialize: public or [SerializeField] fields of scripts, all state of engine parts.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Namespace != null && from.GetType().Namespace.StartsWith("UnityEngine");
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            Type type = value == null ? null : value.GetType();
            if (value == null || value is string || type.IsPrimitive || type.IsEnum) return value;
            if (type.IsValueType && type.Namespace == "UnityEngine") return value;
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsValueType || (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace == null))
            {
                object copy = type.IsValueType ? value : Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Destruction here takes effect at once and calls no OnDestroy, while Unity delays it
        /// until after the current frame's update and calls OnDestroy; passing a Transform does
        /// nothing here, where Unity refuses it with an error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else if (obj != null) obj.m_destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length == 0 ? null : found[0];
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Scene.Active())
                foreach (Component c in go.m_components)
                    if (c is T t) found.Add(t);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        bool m_active;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_active = active;
            transform = new Transform();
            AttachComponent(transform);
            Scene.s_roots.Add(this);
        }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            RefreshActive();
        }

        // Calls Awake, OnEnable or OnDisable on the scripts of this tree whose state changed.
        internal void RefreshActive()
        {
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb) mb.RefreshActive();
            foreach (Transform child in transform.m_children.ToArray())
                child.gameObject.RefreshActive();
        }

        internal void AttachComponent(object component)
        {
            var c = (Component)component;
            c.gameObject = this;
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T));
            AttachComponent(c);
            if (c is MonoBehaviour mb) mb.RefreshActive();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T found) return found;
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// A component without the method is skipped silently here, whereas Unity's default
        /// RequireReceiver option logs an error when no component receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_components.ToArray())
            {
                MethodInfo m = MonoBehaviour.FindMethod(c.GetType(), methodName);
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        /// <summary>
        /// Only whole names match here; Unity also reads a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Scene.Active())
                if (go.name == name) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Scene.Active())
                if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }

        internal void DestroyTree()
        {
            if (m_destroyed) return;
            SetActive(false);
            transform.SetParentInternal(null);
            Scene.s_roots.Remove(this);
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            m_destroyed = true;
            foreach (Component c in m_components) c.m_destroyed = true;
            foreach (Transform child in transform.m_children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } internal set { m_gameObject = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        [NonSerialized] Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            // Only the world position is kept across reparenting here; Unity keeps world rotation
            // and scale as well.
            set
            {
                Vector3 world = position;
                SetParentInternal(value);
                position = world;
                gameObject.RefreshActive();
            }
        }

        internal void SetParentInternal(Transform value)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            else Scene.s_roots.Remove(gameObject);
            m_parent = value;
            if (value != null) value.m_children.Add(this);
            else Scene.s_roots.Add(gameObject);
        }

        public Vector3 position
        {
            // Parent positions are simply added, so parent rotation and scale have no effect here,
            // unlike Unity, which applies the parent's full transform.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 eulerAngles
        {
            // Angles are added axis by axis here, whereas Unity composes the parent and local
            // rotations.
            get { return m_parent == null ? localEulerAngles : m_parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = m_parent == null ? value : value - m_parent.eulerAngles; }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>
        /// relativeTo is ignored and the move is always along world axes; for Space.Self Unity
        /// moves along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }
    }

    // The loaded scene: every GameObject that is not destroyed, reached from the roots.
    static class Scene
    {
        internal static List<GameObject> s_roots = new List<GameObject>();

        internal static List<GameObject> All()
        {
            var all = new List<GameObject>();
            foreach (GameObject root in s_roots.ToArray()) Collect(root, all);
            return all;
        }

        internal static IEnumerable<GameObject> Active()
        {
            foreach (GameObject go in All())
                if (go.activeInHierarchy) yield return go;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_children) Collect(child.gameObject, all);
        }
    }
}
