// Stand-in for the Unity engine (UnityEngine): MeshFilter, holds a mesh.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		[SerializeField]
		Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
					m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}
}
