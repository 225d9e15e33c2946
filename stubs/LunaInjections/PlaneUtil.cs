// Stand-in for LunaInjections: PlaneUtil (builds an ellipse-shaped polygon mesh into the object's MeshFilter and adds a MeshRenderer).
using UnityEngine;

namespace LunaInjections
{
	public static class PlaneUtil
	{
		public static void Generate(PlaneDescription pd, GameObject go)
		{
			int n = Mathf.Max(3, pd.PolygonVertices);
			Vector3[] vertices = new Vector3[n + 1];
			Vector3[] normals = new Vector3[n + 1];
			Vector2[] uv = new Vector2[n + 1];
			int[] triangles = new int[n * 3];
			Vector2 half = pd.Size * 0.5f;
			Vector2 shift = pd.Center ? Vector2.zero : half;
			Vector3 normal = pd.NormalAxis == PlaneDescription.AxisEnum.X ? Vector3.right : pd.NormalAxis == PlaneDescription.AxisEnum.Y ? Vector3.up : Vector3.back;
			for (int i = 0; i <= n; i++)
			{
				// Vertex 0 is the middle; 1..n run round the ellipse.
				float a = 2f * Mathf.PI * (i - 1) / n;
				float u = i == 0 ? 0f : Mathf.Cos(a), v = i == 0 ? 0f : Mathf.Sin(a);
				float x = shift.x + u * half.x, y = shift.y + v * half.y;
				vertices[i] = pd.NormalAxis == PlaneDescription.AxisEnum.X ? new Vector3(0f, y, x) : pd.NormalAxis == PlaneDescription.AxisEnum.Y ? new Vector3(x, 0f, y) : new Vector3(x, y, 0f);
				normals[i] = normal;
				uv[i] = new Vector2(0.5f + u * 0.5f, 0.5f + v * 0.5f);
			}
			for (int i = 0; i < n; i++)
			{
				triangles[i * 3] = 0;
				triangles[i * 3 + 1] = i + 1;
				triangles[i * 3 + 2] = i == n - 1 ? 1 : i + 2;
			}
			Mesh mesh = new Mesh();
			mesh.name = "Plane";
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = uv;
			mesh.triangles = triangles;
			mesh.RecalculateBounds();
			MeshFilter filter = go.GetComponent<MeshFilter>();
			if (filter == null)
			{
				filter = go.AddComponent<MeshFilter>();
			}
			filter.mesh = mesh;
			if (go.GetComponent<MeshRenderer>() == null)
			{
				go.AddComponent<MeshRenderer>();
			}
		}
	}
}
