// Stand-in for 2D Toolkit: tk2dUICamera (the layer mask that UI taps must match).
using UnityEngine;

public class tk2dUICamera : MonoBehaviour
{
	[SerializeField] int raycastLayerMask = -1;

	public int FilteredMask { get { return raycastLayerMask; } }

	public void AssignRaycastLayerMask(LayerMask mask)
	{
		raycastLayerMask = mask.value;
	}
}
