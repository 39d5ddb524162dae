// Stand-in for the Facebook share and sign-in plug-in (Facebook.Unity): no service is reached; shares and sign-ins are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T m_result);

    /// <summary>Result of a sign-in; the stand-in delivers none, as no account can sign in here.</summary>
    public interface ILoginResult
    {
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Initialisation completes at once and then calls m_onInitComplete.</summary>
        public static void Init(InitDelegate m_onInitComplete = null)
        {
            IsInitialized = true;
            if (m_onInitComplete != null)
            {
                m_onInitComplete();
            }
        }

        /// <summary>Would report an app launch to the service's analytics; here it is only logged.</summary>
        public static void ActivateApp()
        {
            Debug.Log("facebook: app activated");
        }

        public static void ShareLink(Uri m_contentURL = null, string m_contentTitle = "", string m_contentDescription = "", Uri m_photoURL = null)
        {
            StandIn.Out.WriteLine("facebook: share " + m_contentURL);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> m_permissions = null, FacebookDelegate<ILoginResult> m_callback = null)
        {
            StandIn.Out.WriteLine("facebook: login " + (m_permissions == null ? "" : string.Join(",", m_permissions)));
        }
    }
}
