// Stand-in for the Unity engine (UnityEngine): AudioClip, a silent clip of some length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		[SerializeField]
		internal float m_Length = 1f;

		internal AudioClip()
		{
		}

		public float length
		{
			get { return m_Length; }
		}

		// A silent clip of lengthSamples / frequency seconds.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
		}
	}
}
