// Stand-in for the Unity engine (UnityEngine.StandIn): calls the scripts' messages (Awake, Update, SendMessage ...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	internal static class Callbacks
	{
		internal const int Awake = 0, OnEnable = 1, OnDisable = 2, OnDestroy = 3, Start = 4, Update = 5, LateUpdate = 6,
			FixedUpdate = 7, OnApplicationPause = 8, OnApplicationQuit = 9, OnApplicationFocus = 10;

		static readonly string[] names =
		{
			"Awake", "OnEnable", "OnDisable", "OnDestroy", "Start", "Update", "LateUpdate", "FixedUpdate",
			"OnApplicationPause", "OnApplicationQuit", "OnApplicationFocus"
		};

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<string, List<MethodInfo>> named = new Dictionary<string, List<MethodInfo>>();

		// The lifecycle methods of a script type, found once (most derived first, any access level).
		static MethodInfo[] Table(Type type)
		{
			if (messages.TryGetValue(type, out MethodInfo[] table))
				return table;
			table = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				Type[] args = i == OnApplicationPause || i == OnApplicationFocus ? new[] { typeof(bool) } : Type.EmptyTypes;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && table[i] == null; t = t.BaseType)
					table[i] = t.GetMethod(names[i], Flags, null, args, null);
			}
			messages[type] = table;
			return table;
		}

		internal static bool Has(MonoBehaviour mb, int message)
		{
			return Table(mb.GetType())[message] != null;
		}

		internal static void Call(MonoBehaviour mb, int message, object arg = null)
		{
			MethodInfo m = Table(mb.GetType())[message];
			if (m == null)
				return;
			object result = Invoke(m, mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			if (message == Start && result is IEnumerator routine)
				mb.StartCoroutine(routine);
		}

		// Calls a method; an exception inside is logged, as Unity does.
		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// All methods of that name of a type and its bases (up to MonoBehaviour), most derived first.
		static List<MethodInfo> Named(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			if (named.TryGetValue(key, out List<MethodInfo> list))
				return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
						list.Add(m);
			named[key] = list;
			return list;
		}

		// The overload to call with this argument, and the argument list for it.
		static MethodInfo Pick(List<MethodInfo> list, object value, out object[] args)
		{
			args = null;
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in list)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					none = none ?? m;
				else if (one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value) || Convertible(value, ps[0].ParameterType)))
					one = m;
			}
			if (one != null && (value != null || none == null))
			{
				Type pt = one.GetParameters()[0].ParameterType;
				object arg = value;
				if (value == null)
					arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(value))
					arg = Convert.ChangeType(value, pt, System.Globalization.CultureInfo.InvariantCulture);
				args = new[] { arg };
				return one;
			}
			return none;
		}

		static bool Convertible(object value, Type type)
		{
			if (!(value is IConvertible) || !(type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
				return false;
			try
			{
				Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		// SendMessage: calls the method on every MonoBehaviour of the object; true when someone had it.
		internal static bool Send(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed)
					continue;
				MethodInfo m = Pick(Named(mb.GetType(), methodName), value, out object[] args);
				if (m == null)
					continue;
				received = true;
				Invoke(m, mb, args);
			}
			return received;
		}

		// Invoke(name, t): a method without parameters.
		internal static void CallByName(MonoBehaviour mb, string methodName)
		{
			MethodInfo m = Pick(Named(mb.GetType(), methodName), null, out object[] args);
			if (m == null || args != null)
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
			else
				Invoke(m, mb, null);
		}

		// StartCoroutine(name): the IEnumerator that the method gives.
		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = Pick(Named(mb.GetType(), methodName), value, out object[] args);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Invoke(m, mb, args) as IEnumerator;
		}
	}
}
