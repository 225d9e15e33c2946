using System;
using UnityEngine;

namespace RenteNix
{
	// A pop-up window: shows with a 0.3 s scale-in, hides with a scale-out and then deactivates.
	public class Window : MonoBehaviourGM
	{
		private const float AnimTime = 0.3f;

		public WindowType windowType;
		// The machine scene's Machine (null at home); found, not serialized.
		[NonSerialized]
		public Machine machine;

		public event Action OnStartWindowHideAction;

		private Vector3 normalScale = Vector3.one;
		private bool scaleKnown;
		private int animId;
		// Called once when the window has hidden (set by Windows.ShowWindow).
		private Action onHidden;

		// Open or opening.
		public bool IsOpen { get; private set; }
		public bool IsHiding { get; private set; }
		// Open and its show animation has ended.
		public bool IsShown { get; private set; }

		public virtual void Awake()
		{
			machine = FindObjectOfType<Machine>();
		}

		public virtual void OnEnable()
		{
		}

		public virtual void OnDisable()
		{
		}

		public virtual void Update()
		{
		}

		public virtual void OnBecameVisible()
		{
		}

		public virtual void OnShowWindowStart()
		{
		}

		public virtual void OnShowWindowEnd()
		{
		}

		public virtual void OnStartWindowHide()
		{
		}

		public virtual void OnHideWindowEnd()
		{
			gameObject.SetActive(false);
		}

		public void SetOnHidden(Action action)
		{
			onHidden = action;
		}

		public virtual void ShowWindow(bool show, Action OnActionEnd)
		{
			if (!scaleKnown)
			{
				normalScale = transform.localScale;
				scaleKnown = true;
			}
			if (show == (IsOpen && !IsHiding))
			{
				if (OnActionEnd != null)
					OnActionEnd();
				return;
			}
			int id = ++animId;
			Vector3 from = show && !IsHiding ? Vector3.zero : transform.localScale;
			Vector3 to = show ? normalScale : Vector3.zero;
			// Shown again while hiding: enabled anew, as after a full hide.
			if (show && IsHiding)
				gameObject.SetActive(false);
			IsOpen = show;
			IsHiding = !show;
			IsShown = false;
			if (show)
			{
				gameObject.SetActive(true);
				OnShowWindowStart();
			}
			else
			{
				OnStartWindowHide();
				if (OnStartWindowHideAction != null)
					OnStartWindowHideAction();
			}
			LeanTween.value(gameObject, t =>
			{
				if (id == animId)
					transform.localScale = Vector3.Lerp(from, to, t);
			}, 0f, 1f, AnimTime).setOnComplete(() =>
			{
				if (id == animId)
					EndAnimation(show, OnActionEnd);
			});
		}

		private void EndAnimation(bool show, Action OnActionEnd)
		{
			if (show)
			{
				IsShown = true;
				OnShowWindowEnd();
				if (OnActionEnd != null)
					OnActionEnd();
				return;
			}
			IsHiding = false;
			transform.localScale = normalScale;
			OnHideWindowEnd();
			if (OnActionEnd != null)
				OnActionEnd();
			var hidden = onHidden;
			onHidden = null;
			if (hidden != null)
				hidden();
		}

		public virtual void HideWindow()
		{
			ShowWindow(false, null);
		}

		public void WannaHideWindow()
		{
			if (IsOpen && !IsHiding)
				HideWindow();
		}
	}
}
