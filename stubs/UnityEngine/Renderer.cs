// Stand-in for the Unity engine (UnityEngine): Renderer, keeps its values (nothing is drawn).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Asked first for an object's bounds (the tk2d stand-in sets it); null = the default unit box.
		public static Func<GameObject, Bounds?> BoundsProvider;

		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		Material[] m_Materials = new Material[0];
		[SerializeField]
		int m_SortingOrder;
		[SerializeField]
		string m_SortingLayerName = "Default";

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

		public bool isVisible
		{
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		// As Unity's: a renderer's own material (created when none is set).
		public Material material
		{
			get
			{
				if (sharedMaterial == null)
					sharedMaterial = new Material { name = "Default-Material" };
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// Centred on the object, the size of its lossy scale.
		public Bounds bounds
		{
			get
			{
				Bounds? b = BoundsProvider?.Invoke(gameObject);
				if (b.HasValue)
					return b.Value;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}
}
