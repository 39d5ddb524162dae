// Stand-in for Unity's Component, Behaviour and MonoBehaviour (scripts called by message name) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Changing it calls OnEnable / OnDisable when the object is active; disabled scripts get no Start or Update.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    if (this is MonoBehaviour b)
                    {
                        Runtime.Sync(b);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_Live;
        internal readonly List<Coroutine> m_Routines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield now; the rest runs frame by frame while the object is active.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            return Begin((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                // A null routine throws ArgumentNullException here, while Unity throws a
                // NullReferenceException.
                throw new ArgumentNullException(nameof(routine));
            }
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            m_Routines.Add(co);
            Runtime.s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in m_Routines.ToArray())
            {
                if (co.m_Method == methodName)
                {
                    co.Finish();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_Routines.ToArray())
            {
                co.Finish();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    /// <summary>A coroutine yielding it waits while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    /// <summary>A running coroutine: a stack of iterators (nested IEnumerators) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait
        {
            Frame,
            Seconds,
            Custom,
            Routine
        }

        private readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal readonly string m_Method;
        internal bool m_Done;
        private Wait m_Wait;
        private int m_Frame;
        private double m_Time;
        private Coroutine m_Other;
        private CustomYieldInstruction m_Custom;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            m_Owner = owner;
            m_Method = method;
            m_Stack.Push(routine);
        }

        internal void Finish()
        {
            m_Done = true;
            m_Owner.m_Routines.Remove(this);
        }

        internal bool Ready()
        {
            if (!m_Done && m_Owner.m_Destroyed)
            {
                Finish();
            }
            if (m_Done || m_Frame > Time.frameCount)
            {
                return false;
            }
            switch (m_Wait)
            {
                case Wait.Seconds:
                    return Time.s_Time >= m_Time - 1e-6;
                case Wait.Custom:
                    return !m_Custom.keepWaiting;
                case Wait.Routine:
                    return m_Other.m_Done;
                default:
                    return true;
            }
        }

        /// <summary>Runs until the next yield that waits (nested iterators run at once).</summary>
        internal void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (m_Done)
                {
                    return;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Finish();
                    }
                    continue;
                }
                object current = top.Current;
                m_Wait = Wait.Frame;
                m_Frame = Time.frameCount + 1;
                if (current is CustomYieldInstruction custom)
                {
                    m_Wait = Wait.Custom;
                    m_Custom = custom;
                    return;
                }
                if (current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }
                    m_Wait = Wait.Routine;
                    m_Other = other;
                }
                else if (current is WaitForSeconds w)
                {
                    m_Wait = Wait.Seconds;
                    m_Time = Time.s_Time + w.m_Seconds;
                }
                return;
            }
        }
    }

    /// <summary>The lifecycle methods of a script type, found by name at any access level, inherited too.</summary>
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();
        internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;

        internal static Messages Of(MonoBehaviour b)
        {
            Type t = b.GetType();
            if (!s_Cache.TryGetValue(t, out Messages m))
            {
                m = new Messages
                {
                    Awake = FindMethod(t, "Awake", 0),
                    OnEnable = FindMethod(t, "OnEnable", 0),
                    Start = FindMethod(t, "Start", 0),
                    Update = FindMethod(t, "Update", 0),
                    LateUpdate = FindMethod(t, "LateUpdate", 0),
                    OnDisable = FindMethod(t, "OnDisable", 0),
                    OnDestroy = FindMethod(t, "OnDestroy", 0)
                };
                s_Cache[t] = m;
            }
            return m;
        }

        /// <summary>The most derived method of that name with paramCount parameters (null: at most one).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int? paramCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (paramCount == null ? count <= 1 : count == paramCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
