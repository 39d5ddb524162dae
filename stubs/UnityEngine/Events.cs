// Stand-in for Unity's UnityEngine.Events: events that UI components raise and scripts listen to.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Base of every UnityEvent. Listeners added at run time are not part of the copy that
    /// Object.Instantiate makes, so the copy starts empty.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal UnityEventBase CloneEmpty()
        {
            return (UnityEventBase)Activator.CreateInstance(GetType());
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        /// <summary>Calls the listeners present when Invoke starts; changes made by a listener apply to the next Invoke.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
