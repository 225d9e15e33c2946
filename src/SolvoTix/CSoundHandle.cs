/*
 * Component that gives a GameObject its own copy of a configured sound, so the audio plays from
 * that object's position. Init must run before any other member; it copies name, volume, clip and
 * spatial blend into a new CSoundObject whose AudioSource is added to this GameObject. Play,
 * pause, stop and the fades all go back through the controller singleton, and destroying the
 * component removes it from the controller's live list.
 */
using UnityEngine;

namespace SolvoTix
{
	public class CSoundHandle : MonoBehaviourBase
	{
		public CSoundObject soundObject { get; private set; }

		public bool isPlaying { get { return soundObject != null && soundObject.sourceAS.isPlaying; } }

		protected CSoundController cSoundController { get { return MonoSingletonPersistent<CSoundController>.Instance; } }

		public bool loop
		{
			get { return soundObject.sourceAS.loop; }
			set { soundObject.sourceAS.loop = value; }
		}

		public void Init(CSoundObject pSourceSoundObject)
		{
			soundObject = new CSoundObject(
				pSourceSoundObject.soundName,
				pSourceSoundObject.volume,
				pSourceSoundObject.clip,
				pSourceSoundObject.sourceAS.spatialBlend,
				gameObject
			);
		}

		public void Play()
		{
			cSoundController.PlaySound(this);
		}

		public void Pause()
		{
			cSoundController.PauseSound(this);
		}

		public void Stop()
		{
			cSoundController.StopSound(this);
		}

		public void FadeIn(float pDelay = 1.0f)
		{
			cSoundController.PlaySound(this, pDelay);
		}

		public void FadeOut(float pDelay = 1.0f)
		{
			cSoundController.StopSound(this, pDelay);
		}

		public override void Destroy()
		{
			cSoundController.DestroyHandle(this);
		}

		protected override void OnDestroy()
		{
			// The controller is told only while its singleton still exists.
			if (!MonoSingletonPersistent<CSoundController>.IsNull)
			{
				// Remove handle from SoundController
				MonoSingletonPersistent<CSoundController>.Instance.OnDestroyed(this);
			}
		}
	}
}
