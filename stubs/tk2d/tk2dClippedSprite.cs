// Stand-in for 2D Toolkit: tk2dClippedSprite (a sprite with a clip rectangle in 0..1 sprite space).
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
	[SerializeField] Rect clipRect = new Rect(0f, 0f, 1f, 1f);

	public Rect ClipRect { get { return clipRect; } set { clipRect = value; } }
}
