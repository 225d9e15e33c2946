// Stand-in for the Unity engine (UnityEngine.StandIn): the fields Unity would serialize, and their deep copy for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	internal static class SerializedFields
	{
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		// Public instance fields (not [NonSerialized], static, const or readonly) and [SerializeField] ones,
		// of this type and its bases, whose type Unity can serialize.
		internal static FieldInfo[] Of(Type type)
		{
			if (cache.TryGetValue(type, out FieldInfo[] fields))
				return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (IsSerializable(f.FieldType, 0))
						list.Add(f);
				}
			fields = list.ToArray();
			cache[type] = fields;
			return fields;
		}

		static bool IsSerializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (depth == 0 && t.IsArray && t.GetArrayRank() == 1)
				return IsSerializable(t.GetElementType(), 1);
			if (depth == 0 && IsList(t))
				return IsSerializable(t.GetGenericArguments()[0], 1);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsArray)
				return false;
			if (t.IsValueType)
				return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		internal static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// Copies the serialized fields of one object to another; references into the cloned hierarchy are remapped.
		internal static void Copy(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Of(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object clone) ? clone : o;
				case string _:
					return value;
				case Array array:
					var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
						copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
					return copy;
			}
			Type t = value.GetType();
			if (IsList(t))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (t.IsPrimitive || t.IsEnum || t.Assembly == typeof(Object).Assembly || depth > 10)
				return value;
			// a [Serializable] class or struct of the game: copied field by field, as Unity does
			if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return value;
			object result = t.IsValueType ? value : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Of(t))
				f.SetValue(result, CopyValue(f.GetValue(value), map, depth + 1));
			return result;
		}
	}
}
