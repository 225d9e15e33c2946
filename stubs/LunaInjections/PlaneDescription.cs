// Stand-in for LunaInjections: PlaneDescription (the shape of a generated polygon plane).
using UnityEngine;

namespace LunaInjections
{
	public class PlaneDescription
	{
		public enum AxisEnum { X, Y, Z }

		public bool Center;
		public AxisEnum NormalAxis = AxisEnum.Y;
		public int PolygonVertices = 4;
		public Vector2 Size = Vector2.one;
	}
}
