// Stand-in for the Unity engine (UnityEngine): ScriptableObject, a data object outside the scene.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		// As Unity: Awake, then OnEnable.
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			foreach (string message in new[] { "Awake", "OnEnable" })
			{
				MethodInfo m = null;
				for (Type t = type; t != null && t != typeof(ScriptableObject) && m == null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
					StandIn.Callbacks.Invoke(m, so, null);
			}
			return so;
		}
	}
}
