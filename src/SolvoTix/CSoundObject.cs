/*
 * Pairs an AudioClip with its own AudioSource and handles play, pause, stop and LeanTween volume
 * fades. Effective volume is the object's volume times the controller's sound-effect master.
 * Playback is refused while this object or the controller's effects are off; CMusicObject swaps in
 * the music settings. fadeState records a running tween, so play, pause and stop can resume, pause
 * or cancel it.
 */
using System;
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Sound class that groups the sound resource and the AudioSource together. Also provides any convenience functions like FadeIn and FadeOut.
    /// </summary>
    public class CSoundObject
	{
		public AudioSource sourceAS;
		public GameObject sourceGO;
		public Transform sourceTR;
		public AudioClip clip;
		public string soundName;

		private const string C_DEFAULT_SOUND_FOLDER = "Sounds/";

		protected EFadeState fadeState;

		protected float _volume;
		protected bool _enabled;

		/// <summary>
		/// The name comes from the path with slashes turned into dots, e.g. "Menu/ButtonClick"
		/// becomes "Menu.ButtonClick".
		/// </summary>
		public CSoundObject(float pAudioVolume, String pSoundPath, float pSpatialBlend = 0.0f)
			: this(pSoundPath.Replace("/", "."), pAudioVolume, pSoundPath, pSpatialBlend)
		{
		}

		/// <summary>
		/// Loads the clip from Resources under the Sounds folder, e.g. path "Menu/ButtonClick"
		/// loads "Sounds/Menu/ButtonClick".
		/// </summary>
		public CSoundObject(String pAudioName, float pAudioVolume, String pSoundPath, float pSpatialBlend = 0.0f, GameObject pGameObject = null)
			: this(pAudioName, pAudioVolume, Resources.Load<AudioClip>(C_DEFAULT_SOUND_FOLDER + pSoundPath), pSpatialBlend, pGameObject)
		{
		}

		public CSoundObject(String pAudioName, float pAudioVolume, AudioClip pAudioClip, float pSpatialBlend = 0.0f, GameObject pGameObject = null)
		{
			clip = pAudioClip;

			string name = "AudioSource_" + pAudioName;
			// With a GameObject given, the AudioSource is added to it; otherwise a new GameObject
			// named "AudioSource_" plus the name is created.
			sourceGO = pGameObject ?? new GameObject(name);
			sourceTR = sourceGO.transform;
			sourceAS = sourceGO.AddComponent<AudioSource>();
			sourceAS.playOnAwake = false;
			sourceAS.clip = clip;
			sourceAS.spatialBlend = pSpatialBlend;

			soundName = pAudioName;

			// Both setters run their change hooks, which read the controller singleton, so
			// construction already sets the source volume and checks the on/off state.
			volume = pAudioVolume;
			enabled = true;

			fadeState = EFadeState.None;
		}

		protected CSoundController cSoundController { get { return MonoSingletonPersistent<CSoundController>.Instance; } }

		public virtual float volume
		{
			get { return _volume; }
			set
			{
				_volume = value;
				OnVolumeChanged();
			}
		}

		public virtual bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				OnEnabledChanged();
			}
		}

		protected virtual bool isEnabled { get { return enabled && cSoundController.soundEffectsEnabled; } }

		public virtual void OnVolumeChanged()
		{
			sourceAS.volume = volume * cSoundController.soundEffectsMasterVolume;
		}

		public virtual void OnEnabledChanged()
		{
			if (!isEnabled)
			{
				StopSound();
			}
		}

		public void PlaySound(Nullable<Vector3> pPosition = default(Vector3?), bool pIs2DSound = false)
		{
			if (!isEnabled)
			{
				return;
			}

			// A position moves the source; failing that, the 2D flag sets spatialBlend to 0. The
			// blend stays at 0 for later plays.
			if (pPosition != null)
			{
				sourceTR.position = (Vector3)pPosition;
			}
			else if (pIs2DSound)
			{
				sourceAS.spatialBlend = 0.0f;
			}

			// If the sound is currently fading when we try to play it, we want to stop the fade effect
			// Or resume the paused fade if the audiosource is not playing
			if (fadeState != EFadeState.None)
			{
				if (sourceAS.isPlaying)
				{
					StopFadeEffect();
				}
				else
				{
					LeanTween.resume(sourceGO);
				}
			}

			sourceAS.Play();
		}

		public void PauseSound()
		{
			if (fadeState != EFadeState.None)
			{
				LeanTween.pause(sourceGO);
			}

			sourceAS.Pause();
		}

		public void StopSound()
		{
			sourceAS.Stop();
			StopFadeEffect();
		}

		private void StopFadeEffect()
		{
			if (fadeState == EFadeState.None)
			{
				return;
			}

			// Passing true runs the tween's completion callback, so a cancelled fade still
			// restores its saved volume, and a cancelled fade-out also stops the source.
			LeanTween.cancel(sourceGO, true);
			fadeState = EFadeState.None;
		}

		public void FadeIn(float pDelay, Nullable<Vector3> pPosition = default(Vector3?), bool pIs2DSound = false)
		{
			if (!isEnabled)
			{
				return;
			}

			// Cancelling any running fade first restores its saved volume, so the level captured
			// below is the full one, not a mid-fade value.
			StopFadeEffect();

			// The current level becomes the fade target, and the source is zeroed before playing
			// so it starts silent. E.g. 0.8 over 2 seconds rises from 0 to 0.8.
			float defaultVolume = sourceAS.volume;
			sourceAS.volume = 0.0f;
			PlaySound(pPosition, pIs2DSound);
			// Set after PlaySound, which therefore sees no fade and does not touch the new tween.
			fadeState = EFadeState.FadeIn;

			LeanTween.value(sourceGO, SetVolume, 0.0f, defaultVolume, pDelay).setOnComplete(() =>
			{
				// Restores default volume of sound
				fadeState = EFadeState.None;
				sourceAS.volume = defaultVolume;
			});
		}

		public void FadeOut(float pDelay)
		{
			if (!isEnabled)
			{
				return;
			}

			StopFadeEffect();

			// E.g. 0.8 over 1 second falls to 0; the callback then stops the source and puts the
			// volume back to 0.8 for the next play.
			float defaultVolume = sourceAS.volume;
			fadeState = EFadeState.FadeOut;

			LeanTween.value(sourceGO, SetVolume, defaultVolume, 0.0f, pDelay).setOnComplete(() =>
			{
				// Restores default volume of sound
				sourceAS.Stop();
				fadeState = EFadeState.None;
				sourceAS.volume = defaultVolume;
			});
		}

		private void SetVolume(float pValue)
		{
			sourceAS.volume = pValue;
		}

		protected enum EFadeState
		{
			None,
			FadeIn,
			FadeOut
		}
	}
}
