using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// The game's sounds: blank clips (no sound files) of the sounds' lengths, made once for the run.
	public class SoundManager : MonoSingleton<SoundManager>
	{
		public enum LoadMode
		{
			home,
			game
		}

		private const int Frequency = 44100;
		// Seconds. The daily bonus wheel turns once a loop clip and brakes for the end clip's length: the end clip
		// lasts over 25/6 loop clips, so that the wheel reaches the stop on its prize.
		private static readonly Dictionary<string, float> lengths = new Dictionary<string, float>
		{
			{ "bonusWheelLoop", 1f },
			{ "bonusWheelEnd", 4.5f },
			{ "slotStop", 0.3f }
		};
		private static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		// Makes the clips the home scene plays.
		public void Init(LoadMode mode)
		{
			if (mode == LoadMode.home)
				foreach (var name in lengths.Keys)
					GetClip(name);
		}

		public AudioClip GetClip(string clipName)
		{
			AudioClip clip;
			if (!clips.TryGetValue(clipName, out clip) || clip == null)
				clips[clipName] = clip = AudioClip.Create(clipName, (int)(lengths[clipName] * Frequency), 1, Frequency, false);
			return clip;
		}

		public float GetClipLength(string clipName)
		{
			return GetClip(clipName).length;
		}
	}
}
