using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// The game's sound clips, loaded from Resources "Sounds/<name>" and cached for the run.
	public class SoundManager : MonoSingleton<SoundManager>
	{
		public enum LoadMode
		{
			home,
			game
		}

		private static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
		private static readonly Dictionary<LoadMode, string[]> clipsByMode = new Dictionary<LoadMode, string[]>
		{
			{ LoadMode.home, new[] { "bonusWheelLoop", "bonusWheelEnd", "slotStop" } },
			{ LoadMode.game, new string[0] }
		};

		public LoadMode Mode { get; private set; }

		// Loads the clips the scene of that mode plays.
		public void Init(LoadMode mode)
		{
			Mode = mode;
			foreach (var name in clipsByMode[mode])
				GetClip(name);
		}

		public AudioClip GetClip(string clipName)
		{
			AudioClip clip;
			if (!clips.TryGetValue(clipName, out clip) || clip == null)
				clips[clipName] = clip = Resources.Load<AudioClip>("Sounds/" + clipName);
			return clip;
		}

		public float GetClipLength(string clipName)
		{
			var clip = GetClip(clipName);
			return clip ? clip.length : 0;
		}
	}
}
