// Stand-in for the Unity engine (UnityEngine): BoxCollider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		[SerializeField]
		Vector3 m_Size = Vector3.one;
		[SerializeField]
		Vector3 m_Center;

		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		public override Bounds bounds
		{
			get
			{
				// Rotation is ignored, while Unity's bounds enclose the rotated box.
				Vector3 s = Vector3.Scale(m_Size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(m_Center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}
}
