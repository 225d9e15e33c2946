/*
 * Fades the tk2d sprites and text meshes under its object by multiplying each one's own alpha,
 * captured on first use, by one shared factor. Every fade takes a new id from fadeId; tween steps
 * and end callbacks of an older fade see a different id and do nothing, so a later Show, Hide or
 * SetAlpha overrides a running fade. Show activates the object first; a Hide that ends at 0
 * deactivates it at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenteNix
{
	// Fades the tk2d sprites and text meshes under its object (alpha 1 = their own alpha).
	public class AlphaHelper : MonoBehaviour
	{
		private const float DefaultTime = 0.3f;

		private List<tk2dBaseSprite> sprites;
		private List<tk2dTextMesh> texts;
		/// <summary>
		/// Sprites first, then texts, in the same order Apply walks them; components added under
		/// the object after the first Apply are not faded.
		/// </summary>
		private readonly List<float> baseAlphas = new List<float>();
		private float alpha = 1;
		private int fadeId;

		public float Alpha
		{
			get { return alpha; }
		}

		public bool Visible()
		{
			return gameObject.activeSelf && alpha > 0;
		}

		public void SetAlpha(float a)
		{
			// Taking a new id cancels the steps and end of any running fade.
			fadeId++;
			Apply(a);
		}

		public void Show()
		{
			Show(1, null, DefaultTime);
		}

		public void Show(Action onEnd, float time)
		{
			Show(1, onEnd, time);
		}

		public void Show(float to, Action onEnd, float time)
		{
			// A hidden object fades in from 0, a visible one from its current alpha, e.g. 0.4 to
			// 1.
			Show(gameObject.activeSelf ? alpha : 0, to, onEnd, time);
		}

		public void Show(float from, float to, Action onEnd, float time)
		{
			gameObject.SetActive(true);
			Fade(from, to, onEnd, time, false);
		}

		public void Hide()
		{
			Hide(null, alpha, 0, DefaultTime);
		}

		public void Hide(float from, float time)
		{
			Hide(null, from, 0, time);
		}

		// Fading to 0 deactivates the object at the end.
		public void Hide(Action onEnd, float from, float to, float time)
		{
			// On an object inactive in the hierarchy the time becomes 0, so the end value is
			// applied at once.
			Fade(from, to, onEnd, gameObject.activeInHierarchy ? time : 0, to <= 0);
		}

		private void Fade(float from, float to, Action onEnd, float time, bool deactivate)
		{
			int id = ++fadeId;
			Action end = () =>
			{
				// A fade replaced by a newer one skips its end, including deactivation and onEnd.
				if (id != fadeId)
					return;
				Apply(to);
				if (deactivate)
					gameObject.SetActive(false);
				if (onEnd != null)
					onEnd();
			};
			Apply(from);
			// A zero or negative time applies the end synchronously, before Fade returns.
			if (time <= 0)
			{
				end();
				return;
			}
			LeanTween.value(gameObject, a =>
			{
				if (id == fadeId)
					Apply(a);
			}, from, to, time).setOnComplete(end);
		}

		private void Apply(float a)
		{
			alpha = a;
			// Collected lazily on the first Apply, including inactive children.
			if (sprites == null)
			{
				sprites = new List<tk2dBaseSprite>(GetComponentsInChildren<tk2dBaseSprite>(true));
				texts = new List<tk2dTextMesh>(GetComponentsInChildren<tk2dTextMesh>(true));
				foreach (var s in sprites)
					baseAlphas.Add(s.color.a);
				foreach (var t in texts)
					baseAlphas.Add(t.color.a);
			}
			int i = 0;
			foreach (var s in sprites)
				s.color = WithAlpha(s.color, baseAlphas[i++] * a);
			foreach (var t in texts)
				t.color = WithAlpha(t.color, baseAlphas[i++] * a);
		}

		private static Color WithAlpha(Color c, float a)
		{
			c.a = a;
			return c;
		}
	}
}
