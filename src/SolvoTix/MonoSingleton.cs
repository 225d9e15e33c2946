/*
 * Both the Instance lookup and Awake go through Register. Register stores the static instance,
 * keeps persistent ones across scene loads and runs OnLoaded once per object.
 */
using UnityEngine;

namespace SolvoTix
{
	// One live instance per scene: the registered one, else the scene's, else a new object.
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		/// <summary>
		/// Each closed T has its own static field, so every singleton type keeps its own instance.
		/// </summary>
		private static T instance;
		/// <summary>
		/// This is per object, so OnLoaded runs only once even when both Instance and Awake
		/// register the same object.
		/// </summary>
		private bool loaded;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					T found = FindObjectOfType<T>();
					if (found == null)
						found = new GameObject(typeof(T).Name).AddComponent<T>();
					Register(found);
				}
				return instance;
			}
		}

		public static bool IsNull
		{
			get { return instance == null; }
		}

		public static T GetInstance()
		{
			return Instance;
		}

		protected virtual bool Persistent
		{
			get { return false; }
		}

		private static void Register(T t)
		{
			if (instance != t)
			{
				instance = t;
				if (t.Persistent)
					DontDestroyOnLoad(t.transform.root.gameObject);
			}
			if (!t.loaded)
			{
				t.loaded = true;
				t.OnLoaded();
			}
		}

		public virtual void OnLoaded()
		{
		}

		protected virtual void Awake()
		{
			if (instance != null && instance != this)
			{
				// A second copy removes only its component; its game object stays.
				Destroy(this);
				return;
			}
			Register((T)this);
		}

		protected virtual void OnDestroy()
		{
			// Clearing the field makes the next Instance call search the scene again or create a
			// new object.
			if (instance == this)
				instance = null;
		}
	}
}
