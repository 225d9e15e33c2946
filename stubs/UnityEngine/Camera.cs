// Stand-in for the Unity engine (UnityEngine): Camera, a 2D Toolkit pixel camera (one world unit per screen pixel).
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField]
		bool m_Orthographic = true;
		[SerializeField]
		float m_OrthographicSize = 384f;
		[SerializeField]
		int m_CullingMask = -1;
		[SerializeField]
		float m_Depth;
		[SerializeField]
		Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		// The first active, enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindActive(typeof(Camera)))
				{
					var c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }

		// Screen (0,0) is the camera's x, y; z is the distance from the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + position;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position - transform.position;
		}
	}
}
