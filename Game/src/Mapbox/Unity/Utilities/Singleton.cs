/*
 * Lazily creates one shared instance of T the first time Instance is read. MonoBehaviour types are
 * attached to a hidden, unsaved GameObject named "_" plus the type name, reusing one found by that
 * name. Other types need a public parameterless constructor, and a failed creation throws.
 */
using UnityEngine;
using System;

namespace Mapbox.Unity.Utilities
{
	public class Singleton<T> where T : class
	{
		private static T sm_Instance;

		public static T Instance
		{
			get
			{
				if (sm_Instance == null)
				{
					CreateInstance();
				}

				return sm_Instance;
			}
		}

		private static void CreateInstance()
		{
			if (typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
			{
				var findName = "_" + typeof(T).Name;
				
				var hostObject = GameObject.Find(findName);
				if (hostObject == null)
				{
					hostObject = new GameObject(findName);
				}
				
				hostObject.hideFlags = HideFlags.HideAndDontSave;

				sm_Instance = hostObject.GetComponent<T>();
				if (sm_Instance == null)
					sm_Instance = hostObject.AddComponent(typeof(T)) as T;
			}
			else
			{
				sm_Instance = Activator.CreateInstance(typeof(T)) as T;
			}

			if (sm_Instance == null)
			{
				throw new Exception("Failed to create instance " + typeof(T).Name);
			}
		}
	}
}
