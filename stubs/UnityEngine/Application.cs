// Stand-in for the Unity engine (UnityEngine): Application (scene loading by name, platform facts, URLs).
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		internal static string currentLevel = "";

		internal static void Reset()
		{
			currentLevel = "";
			targetFrameRate = -1;
			runInBackground = false;
		}

		// Loads the scene at the end of this frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static string loadedLevelName
		{
			get { return currentLevel; }
		}

		public static void OpenURL(string url)
		{
			Player.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			Player.Quit();
		}

		/// <summary>
		/// These values are fixed, unlike Unity, which reads the product name and version from the
		/// build and the platform from the running device.
		/// </summary>
		public static string productName { get { return "RenteNix"; } }
		public static string version { get { return "1.0"; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get { return Player.SystemLanguage; } }
		public static NetworkReachability internetReachability { get { return Player.InternetReachability; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Player.DataFolder);
				return Player.DataFolder;
			}
		}
	}
}
