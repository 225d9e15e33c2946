// Stand-in for the Unity engine (UnityEngine): AudioListener, the global volume and pause.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
