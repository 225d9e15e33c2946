// Stand-in for the Unity engine (UnityEngine): Material, keeps its colours, floats and texture.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, Color> e in source.colors)
				colors[e.Key] = e.Value;
			foreach (KeyValuePair<string, float> e in source.floats)
				floats[e.Key] = e.Value;
		}

		public Texture mainTexture { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			return colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			return floats.TryGetValue(propertyName, out float f) ? f : 0f;
		}

		public bool HasProperty(string propertyName)
		{
			// Always true in this stub; Unity returns true only when the material's shader has the
			// property.
			return true;
		}
	}
}
