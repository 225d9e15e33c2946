// Stand-in for the Unity engine (UnityEngine): AssetBundle. The stand-in's bundle file is UTF-8 text:
// "RNXBUNDLE" on the first line, the name of a prefab registered with Player.RegisterPrefab on the second.
using System;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		const string Magic = "RNXBUNDLE";
		Object main;
		bool unloaded;

		AssetBundle()
		{
		}

		public Object mainAsset
		{
			get { return unloaded ? null : main; }
		}

		internal static AssetBundle FromBytes(byte[] data, string source)
		{
			var bundle = new AssetBundle { name = source ?? "" };
			string[] lines = (data == null ? "" : Encoding.UTF8.GetString(data)).TrimStart('\uFEFF').Split('\n');
			if (lines.Length < 2 || lines[0].Trim() != Magic)
			{
				Debug.LogError("AssetBundle '" + source + "': not a bundle of this stand-in");
				return bundle;
			}
			string prefab = lines[1].Trim();
			bundle.main = Engine.GetPrefab(prefab);
			if ((object)bundle.main == null)
				Debug.LogError("AssetBundle '" + source + "': no prefab registered as '" + prefab + "'");
			return bundle;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return FromBytes(File.ReadAllBytes(path), path);
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return FromBytes(binary, "memory");
		}

		// The main asset when the name is its own, else a registered prefab of that name.
		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			if (unloaded)
				return null;
			Object o = main != null && main.name == name ? main : Engine.GetPrefab(name);
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return type.IsInstanceOfType(o) ? o : null;
		}

		// Unload(false) keeps what was instantiated from the bundle (always the case here: prefabs are shared).
		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
		}
	}
}
