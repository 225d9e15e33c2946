using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Linq;
using RenteNix;
using UnityEngine;
using UnityEngine.StandIn;

namespace RenteNixHost
{
	public static class Host
	{
		const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		// Helpers that a scene holds one of per field (the filler would share one instance per scene).
		static readonly Type[] owned = { typeof(Highlight), typeof(AlphaHelper), typeof(CoinsEffect), typeof(CoinsMegaEffect), typeof(ProgressBar),
			typeof(DragObject), typeof(RenteNix.Slider), typeof(WorldAnother), typeof(LevelProgress), typeof(AudioAction), typeof(WinBonusEffect),
			typeof(ProfileStatItem), typeof(ProfileLeaguePositionItem), typeof(TournamentItem), typeof(TournamentHistoryItem), typeof(TournamentUserItem) };

		public static void Start(string dataFolder)
		{
			Player.Reset();
			Player.DataFolder = dataFolder;
			ResetStatics();
			Player.RegisterScene("loaderhome", LoaderScenes.BuildLoaderHome);
			Player.RegisterScene("home", HomeScene.Build);
			Player.RegisterScene("loadergame", LoaderScenes.BuildLoaderGame);
			Prefabs.Register();
			Player.LoadScene("loaderhome");
			Player.RunFrames(3);
		}

		// The game's static fields as at the program's start: zeroed, then the static constructors again.
		static void ResetStatics()
		{
			var types = new HashSet<Type>();
			Assembly game = typeof(GameManager).Assembly;
			foreach (Type t in game.GetTypes())
				for (Type b = t; b != null && b.Assembly == game; b = b.BaseType)
					if (!b.ContainsGenericParameters && !b.Name.StartsWith("<"))
						types.Add(b);
			foreach (Type t in types)
			{
				foreach (FieldInfo f in t.GetFields(Statics))
					if (!f.IsLiteral && !f.IsInitOnly)
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer != null)
				{
					// Reflection would not run an initializer twice; a call from IL does.
					var rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
					ILGenerator il = rerun.GetILGenerator();
					il.Emit(OpCodes.Call, t.TypeInitializer);
					il.Emit(OpCodes.Ret);
					rerun.Invoke(null, null);
				}
			}
		}

		public static string Run(string commandLine)
		{
			string[] a = commandLine.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			string cmd = a.Length > 0 ? a[0] : "";
			float n;
			// A tap's path is the rest of the line (names may hold spaces).
			string path = a.Length > 1 ? commandLine.Trim().Substring(cmd.Length).Trim() : null;
			if (cmd == "tap" && a.Length >= 2)
				return Find(path) == null ? "no object: " + path : (Tap(path) ? "tapped " : "tap refused: ") + path;
			if (cmd == "send" && a.Length >= 3)
				return Send(a[1], a[2], a.Length > 3 ? a[3] : null) ? "sent " + a[2] + " to " + a[1] : "no object: " + a[1];
			if (cmd == "drag" && a.Length == 2 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n))
			{
				Drag(n);
				return "dragged " + a[1];
			}
			if (cmd == "wait" && a.Length == 2 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n))
			{
				Wait(n);
				return "";
			}
			if (cmd == "screen" && a.Length == 1)
				return Screen();
			if (cmd == "quit")
			{
				Player.Quit();
				return "";
			}
			return "unknown command: " + commandLine.Trim() + " (tap PATH, send PATH METHOD [ARG], drag DX, wait SECONDS, screen, quit)";
		}

		// NAME#N in a path: the Nth (from 1) of the same-named siblings.
		public static GameObject Find(string path)
		{
			if (path == null || !path.Contains("#"))
				return Player.FindByPath(path);
			Transform t = null;
			foreach (string part in path.Split('/'))
			{
				string[] p = part.Split('#');
				int n = p.Length > 1 && int.TryParse(p[1], out n) ? n : 1;
				if ((t = Children(t).Where(c => c.name == p[0]).Skip(n - 1).FirstOrDefault()) == null)
					return null;
			}
			return t.gameObject;
		}

		// The live objects under parent (null: the roots), in child order.
		static IEnumerable<Transform> Children(Transform parent)
		{
			return parent == null ? Player.SceneObjects().Where(g => g.transform.parent == null).Select(g => g.transform) : parent.Cast<Transform>().Where(c => c != null);
		}

		// The object's path, with #N after the second and later of same-named siblings.
		static string Path(GameObject go)
		{
			string path = null;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				int n = Children(t.parent).Where(c => c.name == t.name).ToList().IndexOf(t);
				path = t.name + (n > 0 ? "#" + (n + 1) : "") + (path == null ? "" : "/" + path);
			}
			return path;
		}

		// A touch at the item's screen position and the item's click; false when the item takes no tap.
		public static bool Tap(string path)
		{
			GameObject go = Find(path);
			tk2dUIItem item = go == null ? null : go.GetComponent<tk2dUIItem>();
			bool taken = false;
			if (item != null)
			{
				Vector3 p = go.transform.position;
				TouchScreen.Tap(new Vector2(p.x, p.y));
				taken = item.SimulateClick();
			}
			Player.RunFrames(2);
			return taken;
		}

		// The message with the argument converted to the receiving method's parameter type.
		public static bool Send(string path, string method, string arg)
		{
			GameObject go = Find(path);
			if (go == null)
				return false;
			object value = arg;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
				if (m != null && arg != null)
				{
					Type t = m.GetParameters()[0].ParameterType;
					value = t.IsEnum ? Enum.Parse(t, arg) : t == typeof(object) ? arg : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
					break;
				}
			}
			go.SendMessage(method, value);
			Player.RunFrames(2);
			return true;
		}

		// A finger drag across the machine strip.
		public static void Drag(float dx)
		{
			TouchScreen.Drag(new Vector2(512, 400), dx, 10);
			Player.RunFrames(TouchScreen.Pending + 5);
		}

		public static void Wait(float seconds)
		{
			Player.RunSeconds(seconds);
		}

		// Every active text mesh and sprite, sorted by path.
		public static string Screen()
		{
			var lines = new List<string>();
			foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>())
				lines.Add(Path(t.gameObject) + ": \"" + t.text + "\"");
			foreach (tk2dBaseSprite s in UnityEngine.Object.FindObjectsOfType<tk2dBaseSprite>())
				lines.Add(Path(s.gameObject) + " [" + s.CurrentSprite.name + "]");
			lines.Sort(StringComparer.Ordinal);
			return string.Join("\n", lines);
		}

		// A new object under parent (null: a root) with the given components.
		internal static GameObject Obj(string name, GameObject parent, params Type[] components)
		{
			var go = new GameObject(name, components);
			if (parent != null)
				go.transform.SetParent(parent.transform, false);
			return go;
		}

		internal static void Camera()
		{
			GameObject cam = Obj("camera", null, typeof(Camera), typeof(tk2dUICamera));
			cam.tag = "MainCamera";
		}

		// The scene filler, after each helper field got a child of its own.
		internal static void Fill(GameObject root)
		{
			foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
				Own(b);
			SceneFiller.Fill(root);
			// Anchors follow the scene's camera, not a camera of their own.
			foreach (tk2dCameraAnchor a in root.GetComponentsInChildren<tk2dCameraAnchor>(true))
				if (a.AnchorCamera != UnityEngine.Camera.main)
				{
					UnityEngine.Object.DestroyImmediate(a.AnchorCamera.gameObject);
					a.AnchorCamera = UnityEngine.Camera.main;
				}
		}

		static void Own(MonoBehaviour b)
		{
			foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField));
				if (!serialized || !owned.Any(t => t.IsAssignableFrom(f.FieldType)) || f.Name.EndsWith("Prefab") || f.GetValue(b) as UnityEngine.Object != null)
					continue;
				GameObject go = Obj(f.Name, b.gameObject, f.FieldType);
				f.SetValue(b, go.GetComponent(f.FieldType));
				foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
					Own(c);
			}
		}

		// A config of src/Resources/Configs, as the game reads it.
		internal static XElement Config(string name)
		{
			return XDocument.Parse(Resources.Load<TextAsset>("Configs/" + name).text).Root;
		}

		internal static void SetLayer(GameObject go, string layer)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				t.gameObject.layer = LayerMask.NameToLayer(layer);
		}

		// A tap on the button sends the method to the target (a message bound in the scene).
		internal static void Bind(GameObject button, GameObject target, string method)
		{
			tk2dUIItem item = button.GetComponent<tk2dUIItem>() ?? button.AddComponent<tk2dUIItem>();
			item.sendMessageTarget = target;
			item.SendMessageOnClickMethodName = method;
		}
	}
}
