// Stand-in for the Unity engine (UnityEngine): TextAsset, a text or binary file of Resources.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		[SerializeField]
		byte[] m_Bytes = new byte[0];

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
		}

		public byte[] bytes
		{
			get { return (byte[])m_Bytes.Clone(); }
		}

		// UTF-8 (a byte order mark is dropped).
		public string text
		{
			get { return new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true).ReadToEnd(); }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
