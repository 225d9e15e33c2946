// Stand-in for the Unity engine (UnityEngine.StandIn): the engine's state - objects, lifecycle, destruction, scenes, prefabs.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine.StandIn
{
	internal static class Engine
	{
		// Every GameObject and MonoBehaviour, in creation order (destroyed ones are dropped at frame end).
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<Task> pending = new List<Task>();
		internal static string pendingLevel;
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static int deferDepth;
		static int assetDepth;

		internal static bool BuildingAssets
		{
			get { return assetDepth > 0; }
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb)
				behaviours.Add(mb);
		}

		// Live scene objects (also inactive ones), safe while the list grows.
		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < objects.Count; i++)
				if (objects[i].IsLiveSceneObject)
					yield return objects[i];
		}

		internal static IEnumerable<Object> FindActive(Type type)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed)
						yield return c;
			}
		}

		// Lifecycle held back while a scene is built or a hierarchy cloned.
		internal static void BeginDefer()
		{
			deferDepth++;
		}

		internal static void EndDefer()
		{
			// Scene objects never wake while a prefab is built: what they create would become assets.
			if (--deferDepth == 0 && assetDepth == 0)
				SyncAll();
		}

		internal static void BeginAssets()
		{
			assetDepth++;
		}

		internal static void EndAssets()
		{
			if (--assetDepth == 0 && deferDepth == 0)
				SyncAll();
		}

		static void SyncAll()
		{
			for (int i = 0; i < objects.Count; i++)
				if (objects[i].IsLiveSceneObject)
					foreach (Component c in objects[i].components.ToArray())
						Sync(c);
		}

		// Brings a component's lifecycle in line with its state: Awake, OnEnable, OnDisable.
		internal static void Sync(Component c)
		{
			GameObject go = c.m_GameObject;
			if (deferDepth > 0 || c.destroyed || (object)go == null || !go.IsLiveSceneObject)
				return;
			if (!c.awoken && go.activeInHierarchy)
			{
				c.awoken = true;
				c.EngineAwake();
				if (c.destroyed)
					return;
			}
			bool active = go.activeInHierarchy;
			bool want = active && c.WantsEnabled;
			if (want && !c.enabledState)
			{
				c.enabledState = true;
				c.EngineEnable();
			}
			else if (!want && c.enabledState)
			{
				c.enabledState = false;
				c.EngineDisable();
			}
			if (!active && c is MonoBehaviour mb)
				CoroutineRunner.StopAll(mb);
		}

		internal static void SyncTree(GameObject go)
		{
			if (deferDepth > 0)
				return;
			foreach (Component c in go.components.ToArray())
				Sync(c);
			foreach (Transform child in go.m_Transform.children.ToArray())
				SyncTree(child.m_GameObject);
		}

		// A registered prefab, built once as an asset.
		internal static GameObject GetPrefab(string name)
		{
			if (prefabs.TryGetValue(name, out GameObject go) && go != null)
				return go;
			if (!prefabBuilders.TryGetValue(name, out Func<GameObject> build))
				return null;
			BeginAssets();
			try
			{
				go = build();
			}
			finally
			{
				EndAssets();
			}
			if ((object)go != null)
				go.assetFlag = true;
			prefabs[name] = go;
			return go;
		}

		internal static void QueueDestroy(Object obj, double due)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, due));
		}

		internal static void ProcessDestroyQueue()
		{
			var due = new List<Object>();
			destroyQueue.RemoveAll(e =>
			{
				if (e.Value > Time.scaledTime)
					return false;
				due.Add(e.Key);
				return true;
			});
			foreach (Object o in due)
				DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject go)
			{
				var tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						Disable(c);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !c.destroyed)
							c.EngineDestroy();
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components)
						Kill(c);
					g.destroyed = true;
				}
				go.m_Transform.Detach();
			}
			else if (obj is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the GameObject instead.");
					return;
				}
				Disable(c);
				if (c.awoken)
					c.EngineDestroy();
				Kill(c);
				c.m_GameObject?.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.m_Transform.children)
				Collect(child.m_GameObject, tree);
		}

		static void Disable(Component c)
		{
			if (c.enabledState && !c.destroyed)
			{
				c.enabledState = false;
				c.EngineDisable();
			}
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				CoroutineRunner.StopAll(mb);
				CoroutineRunner.CancelInvoke(mb, null);
			}
		}

		// Drops destroyed objects from the lists, at the end of a frame.
		internal static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			CoroutineRunner.Compact();
		}

		/// <summary>
		/// Here the old roots are destroyed and the builder runs within this call, whereas Unity's
		/// SceneManager.LoadScene finishes loading only in the next frame.
		/// </summary>
		internal static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered (Player.RegisterScene).");
				return;
			}
			var roots = new List<GameObject>();
			foreach (GameObject go in LiveObjects())
				if ((object)go.m_Transform.m_Parent == null && !go.dontDestroyOnLoad)
					roots.Add(go);
			foreach (GameObject go in roots)
				DestroyNow(go);
			Application.currentLevel = name;
			BeginDefer();
			try
			{
				build();
			}
			finally
			{
				EndDefer();
			}
		}

		internal static void TrackPending(Task task)
		{
			lock (pending)
				pending.Add(task);
		}

		// Waits (up to 15 s each) for the network operations started before this frame.
		internal static void WaitPending()
		{
			Task[] tasks;
			lock (pending)
			{
				tasks = pending.ToArray();
				pending.Clear();
			}
			foreach (Task t in tasks)
			{
				try
				{
					t.Wait(TimeSpan.FromSeconds(15));
				}
				catch (Exception)
				{
					// the operation reports its own failure
				}
			}
		}

		// Forgets everything (no callbacks).
		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			foreach (GameObject go in prefabs.Values)
				if ((object)go != null)
					go.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			scenes.Clear();
			prefabBuilders.Clear();
			prefabs.Clear();
			lock (pending)
				pending.Clear();
			pendingLevel = null;
			destroyQueue.Clear();
			deferDepth = 0;
			assetDepth = 0;
		}
	}
}
