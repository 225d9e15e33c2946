// Stand-in for 2D Toolkit: tk2dCameraAnchor (keeps its transform at an anchor point of the screen plus a pixel offset).
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
	[SerializeField] tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.UpperLeft;
	[SerializeField] Vector2 offset = Vector2.zero;
	[SerializeField] Camera anchorCamera;

	public tk2dBaseSprite.Anchor AnchorPoint { get { return anchor; } set { anchor = value; UpdateAnchor(); } }
	public Vector2 AnchorOffsetPixels { get { return offset; } set { offset = value; UpdateAnchor(); } }
	public Camera AnchorCamera { get { return anchorCamera; } set { anchorCamera = value; } }

	void Awake()
	{
		UpdateAnchor();
	}

	void LateUpdate()
	{
		UpdateAnchor();
	}

	// Anchor enum order: rows Lower, Middle, Upper; columns Left, Center, Right.
	void UpdateAnchor()
	{
		int i = (int)anchor;
		Vector3 p = transform.localPosition;
		p.x = (i % 3) * 0.5f * Screen.width + offset.x;
		p.y = (i / 3) * 0.5f * Screen.height + offset.y;
		transform.localPosition = p;
	}
}
