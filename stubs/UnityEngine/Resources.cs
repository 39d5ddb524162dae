// Stand-in for Unity's Resources: XML text assets from the output's Resources folder, the host's registered
// prefabs, and blank placeholders (named after the path) for art the game only shows.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>A registered prefab (its root, or that component of it), else Resources/PATH.xml as a TextAsset, else a placeholder.</summary>
        public static Object Load(string path, Type type)
        {
            GameObject prefab = Runtime.Prefab(path);
            // Another asset type at the prefab's path (a Sprite beside it) is that asset, as in Unity.
            if (prefab != null && (type.IsInstanceOfType(prefab) || typeof(Component).IsAssignableFrom(type)))
            {
                return type.IsInstanceOfType(prefab) ? prefab : prefab.GetComponent(type);
            }
            string assetName = Path.GetFileName(path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = assetName };
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            string key = type.FullName + ":" + path;
            if (s_Placeholders.TryGetValue(key, out Object cached) && cached)
            {
                return cached;
            }
            Object asset;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Runtime.s_PrefabBuild++;
                try
                {
                    var go = new GameObject(assetName);
                    asset = type.IsInstanceOfType(go) ? go : go.GetComponent(type) ?? go.AddComponent(type);
                }
                finally
                {
                    Runtime.s_PrefabBuild--;
                }
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type);
                asset.name = assetName;
            }
            s_Placeholders[key] = asset;
            return asset;
        }

        internal static void Clear()
        {
            foreach (Object asset in s_Placeholders.Values)
            {
                Runtime.Forget(asset);
            }
            s_Placeholders.Clear();
        }
    }
}
