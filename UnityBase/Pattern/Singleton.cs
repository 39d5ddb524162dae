// UnityBase framework: singletons of plain classes and of scene components.
using UnityEngine;

namespace UnityBase.Pattern
{
    /// <summary>One shared instance of a plain class, made with new T() on first use.</summary>
    public class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T _Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// One live component of type T: the existing one, else a new GameObject named after T with T added.
    /// It lives with its scene unless T keeps itself with DontDestroyOnLoad; once destroyed, the next use makes a new one.
    /// </summary>
    public class SingletonObject<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T _Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
