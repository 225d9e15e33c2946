// Stand-in for the Unity engine (UnityEngine): ParticleSystem, keeps its values and play state (nothing is drawn).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField]
		float m_StartLifetime = 5f;
		[SerializeField]
		float m_Duration = 5f;
		[SerializeField]
		bool m_Loop = true;
		[SerializeField]
		bool m_PlayOnAwake = true;

		bool playing;
		double startedAt;
		int particles;

		public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
		public float duration { get { return m_Duration; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public int particleCount { get { return isPlaying ? particles : 0; } }

		// Plays until stopped, or for its duration and the last particles' lifetime when not looping.
		public bool isPlaying
		{
			get { return playing && (m_Loop || Time.scaledTime < startedAt + m_Duration + m_StartLifetime); }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			playing = true;
			startedAt = Time.scaledTime;
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			playing = false;
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			particles = 0;
		}

		public void Emit(int count)
		{
			particles += count;
		}

		internal override void EngineEnable()
		{
			if (m_PlayOnAwake)
				Play();
		}
	}
}
