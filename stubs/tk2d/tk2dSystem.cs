// Stand-in for 2D Toolkit: tk2dSystem (loads resources by name; sprite collections are placeholder assets).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public static class tk2dSystem
{
	static readonly Dictionary<string, tk2dSpriteCollectionData> collections = new Dictionary<string, tk2dSpriteCollectionData>();

	public static T LoadResourceByName<T>(string name) where T : Object
	{
		if (typeof(T) != typeof(tk2dSpriteCollectionData))
		{
			return Resources.Load<T>(name);
		}
		tk2dSpriteCollectionData c;
		if (!collections.TryGetValue(name, out c) || c == null)
		{
			c = Prefab.Create(name).AddComponent<tk2dSpriteCollectionData>();
			c.spriteCollectionName = name;
			collections[name] = c;
		}
		return c as T;
	}
}
