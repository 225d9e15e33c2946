// Stand-in for the Unity engine (UnityEngine.StandIn): the player loop and what the host and the tests drive it with.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.StandIn
{
	public static class Player
	{
		static string dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "UnityStandIn");

		// The simulated time of one frame.
		public static float FrameTime { get; set; } = 1f / 30f;
		public static string ResourcesFolder { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static List<string> OpenedUrls { get; } = new List<string>();
		public static List<LogEntry> Log { get; } = new List<LogEntry>();
		public static event Action<LogEntry> OnLog;
		public static bool QuitRequested { get; private set; }

		// The folder behind Application.persistentDataPath (PlayerPrefs live there).
		public static string DataFolder
		{
			get { return dataFolder; }
			set
			{
				dataFolder = value;
				PlayerPrefs.Forget();
			}
		}

		internal static void Write(LogType type, string message, string stack)
		{
			var entry = new LogEntry(type, message, stack);
			lock (Log)
				Log.Add(entry);
			OnLog?.Invoke(entry);
		}

		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}

		public static void RegisterPrefab(string name, Func<GameObject> build)
		{
			Engine.prefabBuilders[name] = build;
			Engine.prefabs.Remove(name);
		}

		// Loads a scene now: the old scene's objects go (not DontDestroyOnLoad ones), the builder runs with
		// Awake/OnEnable held back until it returns.
		public static void LoadScene(string name)
		{
			Engine.LoadScene(name);
		}

		public static void TrackPending(Task task)
		{
			if (task != null)
				Engine.TrackPending(task);
		}

		public static void Frame()
		{
			Time.Advance(FrameTime);
			Input.NextFrame(TouchScreen.Next());
			Engine.WaitPending();

			ForEachBehaviour(Callbacks.FixedUpdate, b => b.started);
			CoroutineRunner.ResumeFixed();
			ForEachBehaviour(Callbacks.Start, b => !b.started, b => b.started = true);
			ForEachBehaviour(Callbacks.Update, b => b.started);
			CoroutineRunner.RunInvokes();
			CoroutineRunner.ResumeMain();
			ForEachBehaviour(Callbacks.LateUpdate, b => b.started);
			CoroutineRunner.ResumeEndOfFrame();

			Engine.ProcessDestroyQueue();
			Engine.Compact();
			if (Engine.pendingLevel != null)
			{
				string level = Engine.pendingLevel;
				Engine.pendingLevel = null;
				Engine.LoadScene(level);
			}
		}

		// One phase: the message to every live, enabled behaviour of the snapshot, in creation order.
		static void ForEachBehaviour(int message, Func<MonoBehaviour, bool> when, Action<MonoBehaviour> before = null)
		{
			foreach (MonoBehaviour b in Engine.behaviours.ToArray())
			{
				if (b.destroyed || !b.enabledState || !when(b))
					continue;
				before?.Invoke(b);
				if (Callbacks.Has(b, message))
					Callbacks.Call(b, message);
			}
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		// Frames until that much simulated (unscaled) time has passed.
		public static void RunSeconds(float s)
		{
			double end = Time.unscaled + s - FrameTime * 0.001;
			while (Time.unscaled < end)
				Frame();
		}

		static void SendToActive(int message, object arg)
		{
			foreach (MonoBehaviour b in Engine.behaviours.ToArray())
				if (!b.destroyed && b.awoken && b.m_GameObject.activeInHierarchy)
					Callbacks.Call(b, message, arg);
		}

		public static void Pause(bool paused)
		{
			SendToActive(Callbacks.OnApplicationPause, paused);
		}

		public static void Focus(bool focused)
		{
			SendToActive(Callbacks.OnApplicationFocus, focused);
		}

		public static void Quit()
		{
			SendToActive(Callbacks.OnApplicationQuit, null);
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		public static void Seed(int seed)
		{
			Random.Reseed(seed);
		}

		// Forgets every object (no callbacks) and clears all state, so that a new run starts clean.
		public static void Reset()
		{
			CoroutineRunner.Reset();
			Engine.Reset();
			Time.Reset();
			Input.NextFrame(null);
			TouchScreen.Clear();
			lock (Log)
				Log.Clear();
			OpenedUrls.Clear();
			Resources.Forget();
			PlayerPrefs.Forget();
			Application.Reset();
			Social.Active = null;
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			SystemLanguage = SystemLanguage.English;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			QuitRequested = false;
			Random.Reseed(null);
		}

		// All live scene objects, also inactive ones, in creation order.
		public static List<GameObject> SceneObjects()
		{
			return new List<GameObject>(Engine.LiveObjects());
		}

		// An object by its path of names from a root ("homeController/bonusButton"), inactive ones included.
		public static GameObject FindByPath(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			string[] parts = path.Split('/');
			foreach (GameObject go in Engine.LiveObjects())
			{
				if ((object)go.m_Transform.m_Parent != null || go.name != parts[0])
					continue;
				Transform found = Transform.FindPath(go.m_Transform, parts, 1);
				if ((object)found != null)
					return found.m_GameObject;
			}
			return null;
		}

		public static string Path(GameObject go)
		{
			if ((object)go == null)
				return "";
			var sb = new StringBuilder(go.name);
			for (Transform t = go.m_Transform.m_Parent; (object)t != null; t = t.m_Parent)
				sb.Insert(0, t.m_GameObject.name + "/");
			return sb.ToString();
		}
	}
}
