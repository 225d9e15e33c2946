/*
 * Plays clips looked up by name in SoundManager on the AudioSource of the same object, once or
 * looped; Stop stops whatever is playing.
 */
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// Plays SoundManager clips on its own AudioSource.
	[RequireComponent(typeof(AudioSource))]
	public class AudioAction : MonoBehaviour
	{
		private AudioSource Source
		{
			get { return GetComponent<AudioSource>(); }
		}

		public void PlayClip(string clipName)
		{
			Play(clipName, false);
		}

		public void PlayClipLoop(string clipName)
		{
			Play(clipName, true);
		}

		public void Stop()
		{
			Source.Stop();
		}

		private void Play(string clipName, bool loop)
		{
			var source = Source;
			// Each play replaces the current clip and restarts the source from the start.
			source.clip = MonoSingleton<SoundManager>.Instance.GetClip(clipName);
			source.loop = loop;
			source.Play();
		}
	}
}
