// Stand-in for the Android device: Unity's Java bridge (AndroidJavaClass, AndroidJavaObject) and the
// game's Android activity, which also carries the bridge to the partner app used for login.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    /// <summary>A Java object; calls go to the stand-in object by method name.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal object m_Target;

        internal AndroidJavaObject(object target)
        {
            m_Target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result = Invoke(methodName, args);
            if (result == null)
            {
                return default(ReturnType);
            }
            if (result is ReturnType typed)
            {
                return typed;
            }
            return (ReturnType)Convert.ChangeType(result, typeof(ReturnType), CultureInfo.InvariantCulture);
        }

        public virtual FieldType GetStatic<FieldType>(string fieldName)
        {
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
        }

        private object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo method in m_Target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                {
                    return method.Invoke(m_Target, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
            throw new AndroidJavaException(string.Format("java.lang.NoSuchMethodError: no method {0} with {1} arguments", methodName, args.Length));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A Java class; only com.unity3d.player.UnityPlayer exists, whose currentActivity is the activity stand-in.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base((object)null)
        {
            if (className != "com.unity3d.player.UnityPlayer")
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
        }

        public override FieldType GetStatic<FieldType>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(AndroidActivity.Current);
            }
            return base.GetStatic<FieldType>(fieldName);
        }
    }

    /// <summary>
    /// The game's Android activity. Its answers are the device's settings (the host's
    /// --device Name=Value); calls that only start something on the phone print
    /// "android: NAME ARGS" to StandIn.Out. Settings go back to their defaults on StandIn.Reset.
    /// </summary>
    public class AndroidActivity
    {
        internal static readonly AndroidActivity Current = new AndroidActivity();

        public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

        static AndroidActivity()
        {
            RestoreDefaults();
            StandIn.ResetHooks += RestoreDefaults;
        }

        private static void RestoreDefaults()
        {
            Settings.Clear();
            Settings["CheckApp"] = "true";
            Settings["CheckPermission"] = "true";
            Settings["GetAutoRun"] = "False";
            Settings["GetGameMode"] = "";
            Settings["GetToken"] = "fcm-token";
            // The partner app's login answer.
            Settings["cid"] = "cid-1001";
            Settings["cust_no"] = "cust-1001";
            Settings["appid"] = "app-1001";
            Settings["membership"] = "basic";
        }

        private static string Setting(string name)
        {
            return Settings.TryGetValue(name, out string value) ? value : string.Empty;
        }

        private static void Print(string name, params object[] args)
        {
            StandIn.Out.WriteLine(args.Length == 0 ? "android: " + name : "android: " + name + " " + string.Join(" ", args));
        }

        /// <summary>Whether the package is installed.</summary>
        public bool CheckApp(string packageName)
        {
            return bool.Parse(Setting("CheckApp"));
        }

        public bool CheckPermission()
        {
            return bool.Parse(Setting("CheckPermission"));
        }

        public string GetAutoRun()
        {
            return Setting("GetAutoRun");
        }

        public string GetGameMode()
        {
            return Setting("GetGameMode");
        }

        public string GetToken()
        {
            return Setting("GetToken");
        }

        /// <summary>
        /// Asks the partner app for its login; the answer comes on the next frame as
        /// UnitySendMessage("AndroidManager", "AccessOK", "cid=..&amp;cust_no=..&amp;appid=..&amp;membership=..").
        /// </summary>
        public void AccessTokenZenreroMate(string gameID)
        {
            UnitySendMessage("AccessOK", string.Format("cid={0}&cust_no={1}&appid={2}&membership={3}",
                Setting("cid"), Setting("cust_no"), Setting("appid"), Setting("membership")));
        }

        /// <summary>The activity calls the game: UnitySendMessage("AndroidManager", methodName, arg), on the next frame.</summary>
        public static void UnitySendMessage(string methodName, string arg)
        {
            StandIn.Post(() =>
            {
                GameObject receiver = GameObject.Find("AndroidManager");
                if (receiver != null)
                {
                    receiver.SendMessage(methodName, arg);
                }
                else
                {
                    Debug.LogError("UnitySendMessage: object AndroidManager not found");
                }
            });
        }

        public void RunApp(string packageName)
        {
            Print("RunApp", packageName);
        }

        public void OpenUserPermission()
        {
            Print("OpenUserPermission");
        }

        public void KakaoSend()
        {
            Print("KakaoSend");
        }
    }
}
