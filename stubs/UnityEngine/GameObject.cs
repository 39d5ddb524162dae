// Stand-in for Unity's UnityEngine.GameObject: components, activation, tags, find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefab;
        internal bool m_KeepOnLoad;
        private readonly RectTransform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>Made while a prefab builds it is a prefab (outside the scene, no lifecycle); else a scene root.</summary>
        public GameObject(string name)
        {
            this.name = name;
            m_IsPrefab = Runtime.s_PrefabBuild > 0;
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject has a
            // plain Transform and only UI objects carry a RectTransform.
            m_Transform = new RectTransform();
            Attach(m_Transform);
            if (!m_IsPrefab)
            {
                Runtime.s_Objects.Add(this);
            }
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        /// <summary>
        /// Any tag string is stored and compared here, with no check that it is defined; Unity
        /// throws when a tag that is not in the project's tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
            {
                Runtime.SyncTree(this);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the [RequireComponent] types first; Awake/OnEnable run now when the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                throw new ArgumentException("AddComponent: " + componentType.Name + " is not a concrete component type");
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour b)
            {
                Runtime.Sync(b);
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>This object and its descendants depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, includeInactive, found);
            }
        }

        /// <summary>Calls the method (any access, 0 or 1 parameter) on every script of this active object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in m_Components.ToArray())
                {
                    MethodInfo m = c is MonoBehaviour ? Messages.FindMethod(c.GetType(), methodName, value == null ? 0 : 1) ?? Messages.FindMethod(c.GetType(), methodName, null) : null;
                    if (m == null)
                    {
                        continue;
                    }
                    received = true;
                    ParameterInfo[] ps = m.GetParameters();
                    object arg = value == null && ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : value;
                    if (Runtime.Call((MonoBehaviour)c, m, ps.Length == 1 ? new[] { arg } : null) is System.Collections.IEnumerator routine)
                    {
                        ((MonoBehaviour)c).StartCoroutine(routine);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>An active scene object by name, or by path ("A/B/C", "/Root/B" for a root).</summary>
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string path = rootOnly ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Runtime.s_Objects.ToArray())
            {
                if (go.m_Name != first || go.m_Destroyed || !go.activeInHierarchy || (rootOnly && go.m_Transform.m_Parent != null))
                {
                    continue;
                }
                if (slash < 0)
                {
                    return go;
                }
                Transform found = go.m_Transform.Find(path.Substring(slash + 1));
                if (found != null && found.m_GameObject.activeInHierarchy)
                {
                    return found.m_GameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined simply matches nothing here and gives an empty array; Unity
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Array.FindAll(Runtime.s_Objects.ToArray(), go => !go.m_Destroyed && go.tag == tag && go.activeInHierarchy);
    }
}
