// Stand-in for the Unity engine (UnityEngine): Resources - registered prefabs, text files, blank art and sound.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Forget()
		{
			cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			path = path.Replace('\\', '/').Trim('/');
			string key = systemTypeInstance.FullName + "|" + path;
			if (cache.TryGetValue(key, out Object cached) && cached != null)
				return cached;
			Object found = Find(path, systemTypeInstance);
			if ((object)found != null)
				cache[key] = found;
			return found;
		}

		static Object Find(string path, Type type)
		{
			// 1) a prefab the host registered under that name
			GameObject prefab = Engine.GetPrefab(path);
			if ((object)prefab != null)
			{
				if (type.IsInstanceOfType(prefab))
					return prefab;
				if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
					return prefab.GetComponent(type);
			}
			// 2) a text file under Player.ResourcesFolder, any extension
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = FindFile(path);
				if (file != null)
					return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			}
			// 3) a blank placeholder for art and sound
			string name = path.Substring(path.LastIndexOf('/') + 1);
			// Any path asked for as one of the types below gives a new blank asset here, even when
			// nothing exists at that path; Unity returns null when it finds no asset.
			if (type == typeof(AudioClip))
				return new AudioClip { name = name };
			if (type == typeof(Texture2D) || type == typeof(Texture))
				return new Texture2D(2, 2) { name = name };
			if (type == typeof(Sprite))
				return new Sprite { name = name };
			if (type == typeof(Material))
				return new Material { name = name };
			return null;
		}

		// The file whose path without extension is path (exact case first, then any case).
		static string FindFile(string path)
		{
			string full = Path.Combine(Player.ResourcesFolder, path);
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir))
				return null;
			string loose = null;
			foreach (string f in Directory.GetFiles(dir))
			{
				string s = Path.GetFileNameWithoutExtension(f);
				if (f.EndsWith(".meta", StringComparison.Ordinal))
					continue;
				if (s == stem || Path.GetFileName(f) == stem)
					return f;
				if (loose == null && string.Equals(s, stem, StringComparison.OrdinalIgnoreCase))
					loose = f;
			}
			return loose;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded in this stub, and the cache keeps what it loaded; Unity frees
			// loaded assets that nothing references.
			return new AsyncOperation();
		}
	}
}
