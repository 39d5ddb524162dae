// Stand-in for Unity's UnityEngine.Object: identity, "destroyed compares == null", Instantiate, Destroy, find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private int m_InstanceId = ++s_NextId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        /// <summary>A component's name is its GameObject's name, as in Unity.</summary>
        public string name
        {
            get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c && c.m_GameObject != null)
                {
                    c.m_GameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public HideFlags hideFlags { get; set; }

        public override int GetHashCode() => m_InstanceId;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>Destroys at the end of the frame (or t seconds later): OnDisable, OnDestroy, then == null.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                Runtime.s_Destroys.Add((obj, Time.s_Time + t));
            }
        }

        /// <summary>Keeps the object's root GameObject when a new scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                go.m_KeepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Components of T (or GameObjects) on active scene objects; prefabs are not in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Runtime.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T g)
                {
                    found.Add(g);
                }
                foreach (Component c in go.m_Components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>Copies the object (a GameObject's whole tree) at the original's world pose, without a parent.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // The copy is a shallow memberwise clone, so its list, array and other reference
                // fields stay shared with the original (Material gets round this by replacing a
                // list on each change); Unity instead gives the copy its own serialized data.
                Object asset = (Object)((Object)original).MemberwiseClone();
                asset.m_InstanceId = ++s_NextId;
                asset.m_Name = original.m_Name + "(Clone)";
                return (T)asset;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map, typeof(Component));
                }
            }
            copy.m_Name = source.m_Name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            Runtime.SyncTree(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.m_Name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            go.hideFlags = source.hideFlags;
            go.transform.CopyFrom(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var added = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                {
                    ((Behaviour)added).m_Enabled = b.m_Enabled;
                }
                go.Attach(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CopyTree(child.gameObject, map).transform.Attach(go.transform);
            }
            return go;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]) declared below stopAt.</summary>
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, Type stopAt)
        {
            for (Type t = source.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is UnityEventBase e)
            {
                return e.CloneEmpty();
            }
            Type type = value.GetType();
            if (value is Array array && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, typeof(object));
                return copy;
            }
            // Any other reference value, such as a public Dictionary or a multi-dimensional array,
            // is passed through unchanged, so the clone shares that object with the original;
            // Unity does not serialize these types, so a Unity clone would keep the value its own
            // field initializer made.
            return value;
        }
    }
}
