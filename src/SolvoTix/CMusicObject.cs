/*
 * Music variant of a sound object. Every constructor makes its AudioSource loop, and its volume
 * and on/off state follow the controller's music settings instead of the sound-effect ones. The
 * optional tag groups tracks so the controller can play, switch or stop them by tag.
 */
using UnityEngine;

namespace SolvoTix
{
	public class CMusicObject : CSoundObject
	{
		public string tag;

		public CMusicObject(string pAudioName, float pAudioVolume, string pSoundPath, float pSpatialBlend = 0.0f)
			: base(pAudioName, pAudioVolume, pSoundPath, pSpatialBlend)
		{
			sourceAS.loop = true;
		}

		public CMusicObject(float pAudioVolume, string pSoundPath, float pSpatialBlend = 0.0f)
			: base(pAudioVolume, pSoundPath, pSpatialBlend)
		{
			sourceAS.loop = true;
		}

		/// <summary>
		/// Chains to the named constructor with a spatial blend of 0, so tagged music is plain 2D.
		/// </summary>
		public CMusicObject(string pAudioName, float pAudioVolume, string pSoundPath, string pTag)
			: this(pAudioName, pAudioVolume, pSoundPath, 0.0f)
		{
			tag = pTag;
		}

		protected override bool isEnabled { get { return enabled && cSoundController.musicEnabled; } }

		public override void OnVolumeChanged()
		{
			// Effective volume is own volume times the music master, e.g. 0.5 × 0.6 = 0.3.
			sourceAS.volume = volume * cSoundController.musicMasterVolume;
		}

		public override void OnEnabledChanged()
		{
			if (!isEnabled)
			{
				StopSound();
			}
		}
	}
}
