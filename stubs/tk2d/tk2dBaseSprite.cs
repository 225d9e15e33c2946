// Stand-in for 2D Toolkit: tk2dBaseSprite (sprite name, collection, colour, scale; no art: bounds 100x100 px times scale).
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] string spriteName = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	static tk2dBaseSprite()
	{
		Tk2dBounds.Install();
	}

	public tk2dSpriteCollectionData Collection { get { return collection; } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

	public bool SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
		// This is always true here, even for a name absent from the collection, while 2D Toolkit
		// returns false when the name isn't found.
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string newSpriteName)
	{
		collection = newCollection;
		spriteName = newSpriteName;
		return true;
	}

	internal Bounds WorldBounds()
	{
		Vector3 l = transform.lossyScale;
		return new Bounds(transform.position, new Vector3(Mathf.Abs(100f * _scale.x * l.x), Mathf.Abs(100f * _scale.y * l.y), 0f));
	}
}
