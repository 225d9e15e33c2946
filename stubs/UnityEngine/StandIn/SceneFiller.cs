// Stand-in for the Unity engine (UnityEngine.StandIn): fills the null object fields that a scene or prefab file would hold.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class SceneFiller
	{
		const int MaxDepth = 8;

		// For every component of root's hierarchy (inactive ones too), each null serialized field of type
		// GameObject, Transform or a concrete component type gets: a new prefab (field name ends in "Prefab"),
		// the scene's (or prefab's) existing instance of a game type, or a new child named after the field.
		// A null field of a [Serializable] class gets a new instance. Lists and arrays are left alone.
		public static void Fill(GameObject root)
		{
			if (Object.IsNull(root))
				return;
			var done = new HashSet<KeyValuePair<Component, FieldInfo>>();
			Engine.BeginDefer();
			try
			{
				foreach (Component c in root.GetComponentsInChildren<Component>(true))
					FillComponent(c, 0, done);
			}
			finally
			{
				Engine.EndDefer();
			}
		}

		static void FillComponent(Component c, int depth, HashSet<KeyValuePair<Component, FieldInfo>> done)
		{
			if (depth > MaxDepth)
				return;
			foreach (FieldInfo f in SerializedFields.Of(c.GetType()))
			{
				Type t = f.FieldType;
				if (NewSerializable(t) && f.GetValue(c) == null)
				{
					// a [Serializable] class (a UnityEvent ...): never null in a loaded scene
					f.SetValue(c, Activator.CreateInstance(t, true));
					continue;
				}
				if (!Fillable(t) || f.GetValue(c) as Object != null)
					continue;
				if (!done.Add(new KeyValuePair<Component, FieldInfo>(c, f)))
					continue;
				GameObject holder;
				if (f.Name.EndsWith("Prefab", StringComparison.Ordinal))
					holder = Prefab.Create(f.Name);
				else
				{
					Component existing = IsGameType(t) ? FindInstance(c.gameObject, t) : null;
					if (existing != null)
					{
						f.SetValue(c, existing);
						continue;
					}
					holder = new GameObject(f.Name);
					holder.transform.SetParent(c.transform, false);
				}
				Object value = holder;
				if (typeof(Transform).IsAssignableFrom(t))
					value = t == typeof(RectTransform) ? holder.AddComponent<RectTransform>() : holder.transform;
				else if (t != typeof(GameObject))
					value = holder.AddComponent(t);
				f.SetValue(c, value);
				foreach (Component added in holder.GetComponents<Component>())
					FillComponent(added, depth + 1, done);
			}
		}

		static bool Fillable(Type t)
		{
			if (t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform))
				return true;
			if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
				return false;
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
				&& t.GetConstructor(Type.EmptyTypes) != null;
		}

		static bool NewSerializable(Type t)
		{
			return !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
				&& !SerializedFields.IsList(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// A type of the game (not of the engine or the other stand-ins).
		static bool IsGameType(Type t)
		{
			return t.Assembly != typeof(Object).Assembly;
		}

		// An instance in the same scene, or in the same prefab.
		static Component FindInstance(GameObject near, Type t)
		{
			if (near.IsAsset)
				return near.transform.root.gameObject.GetComponentInChildren(t, true);
			foreach (GameObject go in Engine.LiveObjects())
				foreach (Component c in go.components)
					if (t.IsInstanceOfType(c) && !c.destroyed)
						return c;
			return null;
		}
	}
}
