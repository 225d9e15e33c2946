using System;
using UnityEngine;

namespace RenteNix
{
	// A list that the finger drags up and down between its start position and start + size.
	public class DragObject : MonoBehaviour
	{
		// Gets the scroll fraction (0 = start, 1 = end) after every move.
		public Action<float> OnUpdatePosition;
		// Optional scroll indicator.
		public Slider slider;

		private float startY;
		private bool startKnown;
		private float size;

		void Awake()
		{
			RememberStart();
		}

		// Back to the start (the top of the list).
		public void InitPositionToMax()
		{
			RememberStart();
			gameObject.SetLocalPositionY(startY);
			if (slider)
				slider.InitPositionToMax();
		}

		// size: how far the list can move from the start; start: where it begins within that range.
		public void InitDrag(float size, float start)
		{
			RememberStart();
			this.size = Mathf.Max(0, size);
			MoveTo(startY + start);
		}

		void Update()
		{
			if (size <= 0 || Input.touchCount == 0)
				return;
			var touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved)
				MoveTo(transform.localPosition.y + touch.deltaPosition.y);
		}

		private void RememberStart()
		{
			if (startKnown)
				return;
			startY = transform.localPosition.y;
			startKnown = true;
		}

		private void MoveTo(float y)
		{
			y = Mathf.Clamp(y, startY, startY + size);
			gameObject.SetLocalPositionY(y);
			float pc = size > 0 ? (y - startY) / size : 0;
			if (slider)
				slider.SetPosition(pc);
			if (OnUpdatePosition != null)
				OnUpdatePosition(pc);
		}
	}
}
