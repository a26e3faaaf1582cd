// A stand-in for the Unity engine: objects, components, messages and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int m_nextId;
        internal readonly int m_id = ++m_nextId;
        internal string m_name;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_name : m_name; }
            set { if (this is Component c) { c.gameObject.m_name = value; } else { m_name = value; } }
        }

        internal virtual bool IsDestroyed() { return false; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed(), bNull = b is null || b.IsDestroyed();
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            // The cast accepts only a GameObject original, so passing a component throws here,
            // unlike Unity, which clones that component's whole GameObject and returns the
            // matching component of the copy.
            return (T)(Object)Engine.Clone((GameObject)(Object)original, parent);
        }

        /// <summary>
        /// Takes only a GameObject and no delay, unlike Unity, whose Destroy accepts any Object,
        /// such as a single component, and an optional delay in seconds.
        /// </summary>
        public static void Destroy(GameObject obj) { Engine.m_doomed.Add(obj); }
        public static void DestroyImmediate(GameObject obj) { Engine.Kill(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            (target is Component c ? c.gameObject : (GameObject)target).m_keep = true;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true, m_destroyed, m_keep;
        /// <summary>
        /// Any string is accepted here, and a search for an unknown tag just finds nothing, while
        /// Unity throws for a tag that is not defined in its tag settings.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            m_name = name;
            AddComponent<Transform>();
            Engine.m_roots.Add(this);
        }

        internal override bool IsDestroyed() { return m_destroyed; }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public bool activeSelf { get { return m_active; } }
        internal bool activeInHierarchy
        {
            get { return m_active && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); }
        }
        internal bool inScene
        {
            get { return transform.m_parent == null ? Engine.m_roots.Contains(this) : transform.m_parent.gameObject.inScene; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public void SetActive(bool value)
        {
            if (value == m_active)
            {
                return;
            }
            if (!value && activeInHierarchy)
            {
                Engine.Broadcast(this, "OnDisable");
            }
            m_active = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            T[] all = GetComponents<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        // Pre-order, skipping inactive objects.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Tree(this, true))
            {
                found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }

        // Reaches private methods, with one argument or none.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in m_components.ToArray())
            {
                Engine.Call(c, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().FindAll(go => go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awake, m_started;

        internal override bool IsDestroyed() { return m_gameObject.m_destroyed; }

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // World space: children move with their parent.
        public Vector3 position
        {
            // Only adds the parent's position, so a parent at (1, 0) with scale 2 puts a child at
            // local (1, 0) at (2, 0) here, where Unity, which applies parent scale and rotation,
            // gives (3, 0).
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            if (m_parent == null)
            {
                Engine.m_roots.Remove(gameObject);
            }
            else
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = newParent;
            if (newParent == null)
            {
                Engine.m_roots.Add(gameObject);
            }
            else
            {
                newParent.m_children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo m = Engine.Method(GetType(), methodName);
            Engine.Schedule(new Engine.Timer { m_owner = this, m_name = methodName, m_due = Engine.m_time + time,
                m_repeat = repeatRate, m_run = () => m.Invoke(this, null) });
        }

        public void CancelInvoke() { Engine.m_timers.RemoveAll(t => t.m_owner == (object)this && t.m_name != null); }
        public void CancelInvoke(string methodName) { Engine.m_timers.RemoveAll(t => t.m_owner == (object)this && t.m_name == methodName); }

        // Runs at once up to the first yield; WaitForSeconds resumes it later, anything else next frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (!routine.MoveNext())
            {
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.m_seconds : Engine.FRAME / 2;
            Engine.Schedule(new Engine.Timer { m_owner = this, m_due = Engine.m_time + wait, m_run = () => StartCoroutine(routine) });
        }

        public void StopAllCoroutines() { Engine.m_timers.RemoveAll(t => t.m_owner == (object)this && t.m_name == null); }
    }

    public class WaitForSeconds
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute
    {
    }
}
