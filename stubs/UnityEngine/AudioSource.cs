// Stand-in for the Unity engine (UnityEngine): AudioSource, plays silently on the unscaled clock.
using System;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip m_Clip;
		[SerializeField]
		bool m_Loop;
		[SerializeField]
		bool m_PlayOnAwake = true;
		[SerializeField]
		float m_Volume = 1f;
		[SerializeField]
		float m_Pitch = 1f;
		[SerializeField]
		bool m_Mute;
		[SerializeField]
		float m_SpatialBlend;

		bool playing;
		bool paused;
		double startedAt;   // unscaled time at which position 0 was (or will be) played
		double pausedAt;
		double oneShotEnd;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }

		static double Now
		{
			get { return Time.unscaled; }
		}

		double Length
		{
			get { return (object)m_Clip == null ? 0 : m_Clip.length / Math.Max(0.01f, Math.Abs(m_Pitch)); }
		}

		// True after Play until the clip's length has passed (for ever when looping); false after Stop or Pause.
		public bool isPlaying
		{
			get
			{
				if (Now < oneShotEnd)
					return true;
				if (!playing || paused || (object)m_Clip == null)
					return false;
				return Now >= startedAt && (m_Loop || Now < startedAt + Length);
			}
		}

		public float time
		{
			get
			{
				if (!playing)
					return 0f;
				// This is elapsed unscaled seconds, not multiplied by pitch. With pitch 2, a 4 s
				// clip reads at most 2 here, while Unity gives the position within the clip, up to
				// 4.
				double t = (paused ? pausedAt : Now) - startedAt;
				if (t < 0)
					return 0f;
				return (float)(m_Loop && Length > 0 ? t % Length : Math.Min(t, Length));
			}
			set { startedAt = (paused ? pausedAt : Now) - value; }
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			if ((object)m_Clip == null)
				return;
			playing = true;
			paused = false;
			startedAt = Now + delay;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if ((object)clip != null)
				oneShotEnd = Math.Max(oneShotEnd, Now + clip.length);
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			oneShotEnd = 0;
		}

		public void Pause()
		{
			if (playing && !paused)
			{
				paused = true;
				pausedAt = Now;
			}
		}

		public void UnPause()
		{
			if (paused)
			{
				paused = false;
				startedAt += Now - pausedAt;
			}
		}

		internal override void EngineEnable()
		{
			if (m_PlayOnAwake)
				Play();
		}

		internal override void EngineDisable()
		{
			Stop();
		}
	}
}
