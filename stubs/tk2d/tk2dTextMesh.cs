// Stand-in for 2D Toolkit: tk2dTextMesh (text, colour, scale; bounds estimated from the text: 20 px a character, 30 px a line).
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	public int maxChars = 16;

	static tk2dTextMesh()
	{
		Tk2dBounds.Install();
	}

	public string text { get { return _text; } set { _text = value; } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	/// <summary>
	/// This does nothing here, while in 2D Toolkit it rebuilds the mesh from pending text, colour
	/// and scale changes.
	/// </summary>
	public void Commit()
	{
	}

	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		int lines = 0, longest = 0;
		if (!string.IsNullOrEmpty(str))
		{
			foreach (string line in str.Split('\n'))
			{
				lines++;
				longest = Math.Max(longest, line.Length);
			}
		}
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(20f * longest * _scale.x), Mathf.Abs(30f * lines * _scale.y), 0f));
	}

	internal Bounds WorldBounds()
	{
		Vector3 s = GetEstimatedMeshBoundsForString(_text).size, l = transform.lossyScale;
		return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * l.x), Mathf.Abs(s.y * l.y), 0f));
	}
}
