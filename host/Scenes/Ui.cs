// Host example: small helpers that build scene objects the way Unity's scene files would.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Ui
    {
        /// <summary>A new object under parent (a root when null) with the given components.</summary>
        public static GameObject Add(GameObject parent, string name, params Type[] types)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            foreach (Type t in types)
            {
                go.AddComponent(t);
            }
            return go;
        }

        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Add(parent, name, typeof(T)).GetComponent<T>();
        }

        public static Text Text(GameObject parent, string name, string text)
        {
            Text t = Add<Text>(parent, name);
            t.text = text;
            return t;
        }

        /// <summary>A button whose onClick calls the handler set in the scene (Unity's inspector wiring).</summary>
        public static Button Button(GameObject parent, string name, UnityAction onClick)
        {
            Button b = Add<Button>(parent, name);
            b.onClick.AddListener(onClick);
            return b;
        }

        public static GameObject Off(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        /// <summary>The EventSystem and the camera tagged MainCamera every scene has.</summary>
        public static Camera Basics()
        {
            Add(null, "EventSystem", typeof(EventSystem));
            GameObject cam = Add(null, "Main Camera", typeof(Camera));
            cam.tag = "MainCamera";
            return cam.GetComponent<Camera>();
        }
    }
}
