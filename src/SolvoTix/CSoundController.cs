/*
 * Persistent singleton that owns every configured sound and music object. It plays them in 2D, at
 * a world position, or through per-GameObject handles, and passes master volume and on/off changes
 * down to them. Init copies the table from a CConfigSoundBase on the same GameObject and reparents
 * each source under this controller. Most public methods call Init first; it returns at once when
 * already done, and also returns when no config exists. The effect and music lists are built
 * lazily from that table, music per tag is cached on first request, and all starting and stopping
 * runs through ToggleSoundObjectActive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix
{
	public class CSoundController : MonoSingletonPersistent<CSoundController>
	{
		/// <summary>
		/// True only after Init has found a config; until then soundObjectList is null.
		/// </summary>
		public bool isInit { get; private set; }

		/// <summary>
		/// Filled once in Init. Every name lookup and both lazy lists read it.
		/// </summary>
		private Dictionary<string, CSoundObject> soundObjectList;
		/// <summary>
		/// Lazily built by soundEffectsObjects from the non-music entries.
		/// </summary>
		private List<CSoundObject> _soundEffectsObjects;
		/// <summary>
		/// Lazily built by musicObjects from the CMusicObject entries.
		/// </summary>
		private List<CMusicObject> _musicObjects;
		/// <summary>
		/// Per-tag lists cached by GetMusicByTag. A tag with no tracks caches an empty list too.
		/// </summary>
		private Dictionary<string, List<CMusicObject>> musicByTag = new Dictionary<string, List<CMusicObject>>();
		/// <summary>
		/// Handles made by GetHandle. Each one is removed again through OnDestroyed when its
		/// component is destroyed.
		/// </summary>
		private List<CSoundHandle> soundEffectsLiveObjects = new List<CSoundHandle>();

		/// <summary>
		/// Built once on first access. It needs soundObjectList, which is why the setters below
		/// call Init before touching it.
		/// </summary>
		private List<CSoundObject> soundEffectsObjects
		{
			get
			{
				if (_soundEffectsObjects == null)
				{
					_soundEffectsObjects = new List<CSoundObject>();
					foreach (CSoundObject item in soundObjectList.Values)
					{
						if (item is CMusicObject)
						{
							continue;
						}
						_soundEffectsObjects.Add(item);
					}
				}
				return _soundEffectsObjects;
			}
		}

		private List<CMusicObject> musicObjects
		{
			get
			{
				if (_musicObjects == null)
				{
					_musicObjects = new List<CMusicObject>();
					foreach (CSoundObject item in soundObjectList.Values)
					{
						CMusicObject musicObj = item as CMusicObject;
						if (musicObj != null)
						{
							_musicObjects.Add(musicObj);
						}
					}
				}
				return _musicObjects;
			}
		}

		private bool _soundEffectsEnabled = true;
		public bool soundEffectsEnabled
		{
			get { return _soundEffectsEnabled; }
			set
			{
				// Init comes first so the lazy lists below can read the sound table.
				Init();
				_soundEffectsEnabled = value;

				// Handles hold their own copies of sound objects, so they are notified apart from
				// the shared list. Turning effects off stops each one through OnEnabledChanged.
				foreach (CSoundHandle handle in soundEffectsLiveObjects)
				{
					handle.soundObject.OnEnabledChanged();
				}

				foreach (CSoundObject sound in soundEffectsObjects)
				{
					sound.OnEnabledChanged();
				}
			}
		}

		private bool _musicEnabled = true;
		public bool musicEnabled
		{
			get { return _musicEnabled; }
			set
			{
				Init();
				_musicEnabled = value;

				foreach (CMusicObject music in musicObjects)
				{
					music.OnEnabledChanged();
				}
			}
		}

		private float _soundEffectsMasterVolume = 1.0f;
		public float soundEffectsMasterVolume
		{
			get { return _soundEffectsMasterVolume; }
			set
			{
				Init();
				_soundEffectsMasterVolume = value;

				// Each object recomputes its source volume as its own volume times this master,
				// e.g. 0.8 × 0.5 = 0.4.
				foreach (CSoundHandle handle in soundEffectsLiveObjects)
				{
					handle.soundObject.OnVolumeChanged();
				}

				foreach (CSoundObject sound in soundEffectsObjects)
				{
					sound.OnVolumeChanged();
				}
			}
		}

		private float _musicMasterVolume = 1.0f;
		public float musicMasterVolume
		{
			get { return _musicMasterVolume; }
			set
			{
				Init();
				_musicMasterVolume = value;

				// Only music objects read the music master, so sound effects keep their level.
				foreach (CMusicObject music in musicObjects)
				{
					music.OnVolumeChanged();
				}
			}
		}

		// Initialise and find configuration for the sound controller
		protected override void Awake()
		{
			base.Awake();
			// Initialises here only when a config is present. Otherwise later calls retry Init
			// lazily.
			CConfigSoundBase soundConfig = gameObject.GetComponent<CConfigSoundBase>();
			if (soundConfig != null)
			{
				Init(soundConfig);
			}
		}

		/// <summary>
		/// Single path for starting and stopping. A positive delay fades over that many seconds,
		/// while zero or less plays or stops at once. Position and the 2D flag matter only when
		/// starting.
		/// </summary>
		private void ToggleSoundObjectActive(CSoundObject pSoundObject, bool pValue, float pDelay, Nullable<Vector3> pPosition = default(Vector3?), bool pIs2DSound = false)
		{
			if (pDelay > 0.0f)
			{
				if (pValue)
				{
					pSoundObject.FadeIn(pDelay, pPosition, pIs2DSound);
				}
				else
				{
					pSoundObject.FadeOut(pDelay);
				}
			}
			else
			{
				if (pValue)
				{
					pSoundObject.PlaySound(pPosition, pIs2DSound);
				}
				else
				{
					pSoundObject.StopSound();
				}
			}
		}

		private List<CMusicObject> GetMusicByTag(string pTag)
		{
			// Init ensures musicObjects can be built before the first lookup.
			Init();

			List<CMusicObject> music;
			if (musicByTag.TryGetValue(pTag, out music))
			{
				return music;
			}

			music = new List<CMusicObject>();
			foreach (CMusicObject musicObject in musicObjects)
			{
				if (musicObject.tag == pTag)
				{
					music.Add(musicObject);
				}
			}
			// Caching even an empty result means a later lookup for the same tag never rescans.
			musicByTag.Add(pTag, music);

			return music;
		}

		/// <summary>
		/// Finds any handle matching the sound name and attached gameObject.
		/// Otherwise creates and returns a new handle on the provided game object,
		/// based on the existing sound object.
		///
		/// Creating a unique handle for each gameObject (that requires 3d sound)
		/// allows for the spatialisation of the source of the audio to that object.
		/// </summary>
		private CSoundHandle GetHandle(string pSoundName, GameObject pGameObject)
		{
			foreach (CSoundHandle existing in soundEffectsLiveObjects)
			{
				if (existing == null)
				{
					// Skip handles whose component has already been destroyed.
					continue;
				}
				// A handle is reused only when both the GameObject and the sound name match, so
				// one GameObject can carry handles for several sounds.
				if (existing.gameObject == pGameObject && existing.soundObject.soundName == pSoundName)
				{
					return existing;
				}
			}

			// An unknown name, or a source whose AudioSource is gone, yields null and no handle is
			// created.
			CSoundObject sourceSoundObject = PrivateSoundObjectListTryGetValue(pSoundName);

			if (sourceSoundObject == null)
			{
				return null;
			}

			// The new handle copies the shared sound into its own AudioSource on pGameObject, so
			// the sound plays from that object's position.
			CSoundHandle handle = pGameObject.AddComponent<CSoundHandle>();
			handle.Init(sourceSoundObject);
			soundEffectsLiveObjects.Add(handle);

			return handle;
		}


		/// <summary>
		/// Runs only until it succeeds. With no argument it looks for a config on this GameObject;
		/// without one it leaves isInit false so a later call can try again.
		/// </summary>
		public void Init(CConfigSoundBase soundConfig = null)
		{
			if (isInit)
			{
				return;
			}

			if (soundConfig == null)
			{
				soundConfig = gameObject.GetComponent<CConfigSoundBase>();
			}

			if (soundConfig == null)
			{
				return;
			}

			soundConfig.Init();
			// The copy keeps the controller's table separate from the config's own dictionary.
			soundObjectList = new Dictionary<string, CSoundObject>(soundConfig.sounds);

			foreach (CSoundObject sound in soundObjectList.Values)
			{
				// Parenting under the controller makes each source GameObject follow the
				// controller's lifetime.
				sound.sourceGO.transform.SetParent(transform);
			}

			isInit = true;
		}

		public CSoundHandle CreateHandle(string pSoundName, GameObject pGameObject = null)
		{
			Init();
			// Without a target, the handle is placed on the controller's own GameObject.
			if (pGameObject == null)
			{
				pGameObject = gameObject;
			}
			return GetHandle(pSoundName, pGameObject);
		}

		public CSoundHandle PlaySoundGO(string pSoundName, GameObject pGameObject, bool pLoop = false, float pDelay = 0.0f)
		{
			CSoundHandle handle = CreateHandle(pSoundName, pGameObject);
			if (handle == null)
			{
				return null;
			}

			// Loop is set on the handle's own AudioSource, not on the shared one.
			handle.soundObject.sourceAS.loop = pLoop;
			PlaySound(handle, pDelay);

			return handle;
		}

		/// <summary>
		/// Plays a sound in 2D space
		/// </summary>
		public void PlaySound2D(string pSoundName, bool pLoop = false, float pDelay = 0.0f)
		{
			Init();

			CSoundObject sound = PrivateSoundObjectListTryGetValue(pSoundName);

			if (sound == null)
			{
				return;
			}

			// Loop is set on the shared source, so it stays in effect for later plays of the same
			// name.
			sound.sourceAS.loop = pLoop;
			// The 2D flag forces spatialBlend to 0 on the shared source before it plays.
			ToggleSoundObjectActive(sound, true, pDelay, null, true);
		}

		/// <summary>
		/// Positions a sound in 3D space and then plays
		/// </summary>
		public void PlaySound(string pSoundName, Vector3 pPosition, bool pLoop = false, float pDelay = 0.0f)
		{
			Init();

			CSoundObject sound = PrivateSoundObjectListTryGetValue(pSoundName);

			if (sound == null)
			{
				return;
			}

			sound.sourceAS.loop = pLoop;
			// Moves the shared source's transform to pPosition, so the move also affects any other
			// playing use of this name.
			ToggleSoundObjectActive(sound, true, pDelay, pPosition);
		}

		public CSoundHandle PlaySoundFade(string pSoundName, GameObject pGameObject, bool pLoop = false)
		{
			// Fixed one-second fade-in.
			return PlaySoundGO(pSoundName, pGameObject, pLoop, 1.0f);
		}

		/// <summary>
		/// Plays a previously created sound handle. This will be spatialised based on where it's source has moved
		/// in the game world.
		/// </summary>
		public void PlaySound(CSoundHandle pHandle, float pDelay = 0.0f)
		{
			if (pHandle == null || pHandle.soundObject == null)
			{
				return;
			}
			// No position is passed, so the handle's AudioSource sounds from wherever its
			// GameObject is now.
			ToggleSoundObjectActive(pHandle.soundObject, true, pDelay);
		}

		public void PlayMusic(int pSoundIndex = 0, float pDelay = 0.0f)
		{
			Init();
			var music = musicObjects;

			// An index outside the music list is ignored.
			if (pSoundIndex < 0 || pSoundIndex >= music.Count)
			{
				return;
			}

			ToggleSoundObjectActive(music[pSoundIndex], true, pDelay);
		}

		public void PlayMusicByTag(string pTag, int pSoundIndex = 0, float pDelay = 0.0f)
		{
			Init();
			List<CMusicObject> music = GetMusicByTag(pTag);
			if (music.Count == 0)
			{
				return;
			}

			if (pSoundIndex < 0 || pSoundIndex >= music.Count)
			{
				return;
			}

			ToggleSoundObjectActive(music[pSoundIndex], true, pDelay);
		}

		public void PlayRandMusicByTag(string pTag, float pDelay = 0.0f)
		{
			Init();
			List<CMusicObject> music = GetMusicByTag(pTag);
			if (music.Count == 0)
			{
				return;
			}

			// The integer overload excludes the maximum, so with 3 tracks the index is 0, 1 or 2.
			int index = UnityEngine.Random.Range(0, music.Count);

			ToggleSoundObjectActive(music[index], true, pDelay);
		}

		public void PlayRandMusic(float pDelay = 0.0f)
		{
			Init();
			// With no music, Range(0, 0) gives 0, which PlayMusic rejects as out of range.
			PlayMusic(UnityEngine.Random.Range(0, musicObjects.Count), pDelay);
		}

		/// <summary>
		/// Picks one name at random. A position plays it there in 3D; otherwise it plays in 2D.
		/// </summary>
		public void PlayRandSound(string[] pSoundNames, float? pVolume = null, bool pLoop = false, float pDelay = 0.0f, Vector3? pPosition = null)
		{
			if (pPosition != null)
			{
				PlaySound(pSoundNames[UnityEngine.Random.Range(0, pSoundNames.Length)], (Vector3)pPosition, pLoop, pDelay);
			}
			else
			{
				PlaySound2D(pSoundNames[UnityEngine.Random.Range(0, pSoundNames.Length)], pLoop, pDelay);
			}
		}

		public void PauseSound(CSoundHandle pHandle)
		{
			if (pHandle == null || pHandle.soundObject == null)
			{
				return;
			}

			pHandle.soundObject.PauseSound();
		}

		public void SwitchMusic(string pTag, Nullable<int> pSoundIndex = default(int?), float pDelay = 0.0f)
		{
			// All music stops at once, with no fade, before the new track starts. pDelay applies
			// only to the new track.
			StopAllMusic();
			// No index chooses a random track from the tag.
			if (pSoundIndex == null)
			{
				PlayRandMusicByTag(pTag, pDelay);
			}
			else
			{
				PlayMusicByTag(pTag, (int)pSoundIndex, pDelay);
			}
		}

		/// <summary>
		/// Stops the sound based on its name.
		/// </summary>
		public void StopSound(string pSoundName, float pDelay = 0.0f)
		{
			Init();
			CSoundObject sound = PrivateSoundObjectListTryGetValue(pSoundName);
			if (sound == null)
			{
				return;
			}

			ToggleSoundObjectActive(sound, false, pDelay);
		}

		/// <summary>
		/// Stops the sound based on the current sound handle.
		/// </summary>
		public void StopSound(CSoundHandle pHandle, float pDelay = 0.0f)
		{
			if (pHandle == null || pHandle.soundObject == null)
			{
				return;
			}

			ToggleSoundObjectActive(pHandle.soundObject, false, pDelay);
		}

		public void StopAllMusic(float pDelay = 0.0f)
		{
			Init();
			foreach (CMusicObject music in musicObjects)
			{
				ToggleSoundObjectActive(music, false, pDelay);
			}
		}

		public void StopMusicByTag(string pTag, float pDelay = 0.0f)
		{
			Init();
			List<CMusicObject> music = GetMusicByTag(pTag);
			if (music.Count == 0)
			{
				return;
			}

			foreach (CMusicObject musicObject in music)
			{
				ToggleSoundObjectActive(musicObject, false, pDelay);
			}
		}

		public void DestroyHandle(CSoundHandle pHandle)
		{
			// The AudioSource goes first, then the handle; the handle's OnDestroy then drops it
			// from the live list through OnDestroyed.
			Destroy(pHandle.soundObject.sourceAS);
			Destroy(pHandle);
		}

		public void OnDestroyed(CSoundHandle pHandle)
		{
			soundEffectsLiveObjects.Remove(pHandle);
		}

		public CSoundObject GetSoundObject(string pSoundName)
		{
			return PrivateSoundObjectListTryGetValue(pSoundName);
		}

		/// <summary>
		/// Returns null both for unknown names and for entries whose AudioSource has been
		/// destroyed, so callers treat both as absent.
		/// </summary>
		private CSoundObject PrivateSoundObjectListTryGetValue(string pSoundName)
		{
			CSoundObject sound;

			if (!soundObjectList.TryGetValue(pSoundName, out sound))
			{
				return null;
			}

			if (sound.sourceAS == null)
			{
				return null;
			}

			return sound;
		}
	}
}
