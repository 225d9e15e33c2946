using UnityEngine;

namespace RenteNix
{
	// A bar clipped to the progress (0..1).
	public class ProgressBar : MonoBehaviour
	{
		public tk2dClippedSprite bar;

		public void SetProgress(float progress)
		{
			bar.ClipRect = new Rect(0, 0, Mathf.Clamp01(progress), 1);
		}
	}
}
