/*
 * Base for data objects that fill themselves from a JSONObject through SetData and pass a T to
 * subscribers whenever a subclass calls Refresh.
 */
using System;

namespace UnityBase.Data {
    public abstract class BaseRefreshData<T> where T : class {
        /// <summary>
        /// Starts with a no-op handler that subscribers have no reference to remove, so the
        /// delegate stays non-null.
        /// </summary>
        Action<T> refreshHandlers = (m_data) => { };
        public event Action<T> On_RefreshData {
            add { refreshHandlers += value; }
            remove { refreshHandlers -= value; }
        }

        protected void Refresh(T m_data)
        {
            if (refreshHandlers != null) refreshHandlers(m_data);
        }

        public abstract void SetData(JSONObject m_json);
    }
}
