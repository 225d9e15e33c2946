using UnityEngine;

namespace RenteNix
{
	// A scroll indicator: the knob moves down the track as the list scrolls.
	public class Slider : MonoBehaviour
	{
		public GameObject knob;
		public float length = 300;

		private float topY;
		private bool topKnown;

		// Puts the knob at the top (the list at its start).
		public void InitPositionToMax()
		{
			SetPosition(0);
		}

		// pc: 0 = top, 1 = bottom.
		public void SetPosition(float pc)
		{
			if (!topKnown)
			{
				topY = knob.transform.localPosition.y;
				topKnown = true;
			}
			knob.SetLocalPositionY(topY - Mathf.Clamp01(pc) * length);
		}
	}
}
