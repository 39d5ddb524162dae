// Stand-in for Unity's Input (mouse, touches, keys, location service, compass); the host sets it through StandIn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum LocationServiceStatus
    {
        Stopped,
        Initializing,
        Running,
        Failed
    }

    public struct LocationInfo
    {
        internal float m_Latitude;
        internal float m_Longitude;

        public float latitude => m_Latitude;

        public float longitude => m_Longitude;
    }

    /// <summary>The phone's GPS: Stopped until Start, then Initializing until the host gives a fix, Failed when the user turned it off.</summary>
    public class LocationService
    {
        internal bool m_EnabledByUser = true;
        internal bool m_Started;
        internal bool m_HasFix;
        internal LocationInfo m_Last;

        public bool isEnabledByUser => m_EnabledByUser;

        public LocationServiceStatus status => !m_Started ? LocationServiceStatus.Stopped
            : !m_EnabledByUser ? LocationServiceStatus.Failed
            : m_HasFix ? LocationServiceStatus.Running : LocationServiceStatus.Initializing;

        public LocationInfo lastData => m_Last;

        /// <summary>
        /// Both arguments are ignored here; Unity uses them as the wanted accuracy and as the
        /// distance the device must move before the location updates.
        /// </summary>
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) => m_Started = true;
    }

    public class Compass
    {
        internal float m_Heading;

        public bool enabled { get; set; }

        public float trueHeading => m_Heading;
    }

    public static class Input
    {
        private static bool s_Mouse;
        private static bool s_MouseDownPending;
        private static bool s_MouseUpPending;
        private static bool s_MouseDownNow;
        private static bool s_MouseUpNow;
        private static Vector3 s_MousePosition;
        private static Touch[] s_Touches = new Touch[0];
        private static readonly HashSet<KeyCode> s_KeysPending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysNow = new HashSet<KeyCode>();

        public static Vector3 mousePosition => s_MousePosition;

        /// <summary>
        /// Only button 0 is ever reported here, so the right (1) and middle (2) buttons always read
        /// false; Unity reports those buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_Mouse;

        /// <summary>True only during the frame after the button went down.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDownNow;

        public static bool GetMouseButtonUp(int button) => button == 0 && s_MouseUpNow;

        public static int touchCount => s_Touches.Length;

        public static Touch GetTouch(int index) => s_Touches[index];

        public static bool GetKeyDown(KeyCode key) => s_KeysNow.Contains(key);

        public static LocationService location { get; private set; } = new LocationService();

        public static Compass compass { get; private set; } = new Compass();

        internal static void SetMouse(bool down, Vector3 position)
        {
            s_MousePosition = position;
            if (down != s_Mouse)
            {
                s_MouseDownPending |= down;
                s_MouseUpPending |= !down;
                s_Mouse = down;
            }
        }

        internal static void SetTouches(Touch[] touches) => s_Touches = (Touch[])touches.Clone();

        internal static void PressKey(KeyCode key) => s_KeysPending.Add(key);

        /// <summary>Presses and releases made since the last frame become this frame's Down/Up.</summary>
        internal static void BeginFrame()
        {
            s_MouseDownNow = s_MouseDownPending;
            s_MouseUpNow = s_MouseUpPending;
            s_MouseDownPending = s_MouseUpPending = false;
            s_KeysNow.Clear();
            s_KeysNow.UnionWith(s_KeysPending);
            s_KeysPending.Clear();
        }

        internal static void Reset()
        {
            s_Mouse = s_MouseDownPending = s_MouseUpPending = s_MouseDownNow = s_MouseUpNow = false;
            s_MousePosition = Vector3.zero;
            s_Touches = new Touch[0];
            s_KeysPending.Clear();
            s_KeysNow.Clear();
            location = new LocationService();
            compass = new Compass();
        }
    }
}
