// Stand-in for the Unity engine (UnityEngine.StandIn): Instantiate, a deep clone of a hierarchy with its references remapped.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)source == null)
				return CloneAsset(original);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			Engine.BeginDefer();
			try
			{
				GameObject root = CloneTree(source, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs)
					SerializedFields.Copy(p.Key, p.Value, map);
				root.name = source.name + "(Clone)";
				Transform t = root.transform, st = source.transform;
				if (Object.IsNull(parent) || worldPositionStays)
				{
					// as SetParent(parent, true) from the original's place
					t.localPosition = st.position;
					t.localRotation = st.rotation;
					t.localScale = st.lossyScale;
					if (!Object.IsNull(parent))
						t.SetParent(parent, true);
				}
				else
					t.SetParent(parent, false);
				if (position.HasValue)
					t.position = position.Value;
				if (rotation.HasValue)
					t.rotation = rotation.Value;
			}
			finally
			{
				Engine.EndDefer();
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var clone = new GameObject(source.name, source.transform is RectTransform);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = clone;
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				Component copy = c is Transform ? clone.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
					clone.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in source.transform.children)
				if (!child.destroyed)
					CloneTree(child.gameObject, map, pairs).transform.AttachRaw(clone.transform);
			return clone;
		}

		// Any other object (a material, a text asset ...): its copy constructor, or a copy of its fields.
		static Object CloneAsset(Object original)
		{
			Type type = original.GetType();
			Object copy;
			if (type.GetConstructor(new[] { type }) != null)
				copy = (Object)Activator.CreateInstance(type, original);
			else
			{
				copy = (Object)Activator.CreateInstance(type, true);
				SerializedFields.Copy(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
			}
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
