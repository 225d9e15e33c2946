// Stand-in for the Unity engine (UnityEngine): Texture, a blank image of some size.
namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField]
		internal int m_Width = 2;
		[SerializeField]
		internal int m_Height = 2;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}
}
