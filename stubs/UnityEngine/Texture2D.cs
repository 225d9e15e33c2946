// Stand-in for the Unity engine (UnityEngine): Texture2D, keeps its size (read from PNG data) and bytes.
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		[SerializeField]
		byte[] m_Data;

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}

		internal Texture2D() : this(2, 2)
		{
		}

		// Takes the size from a PNG header; other data keeps the size.
		public bool LoadImage(byte[] data)
		{
			m_Data = data;
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		public void Apply()
		{
		}
	}
}
