/*
 * StartEffect records the object's position, scale, angles and colour as the base. It then starts
 * a single LeanTween value tween whose callback offsets from that base, and keeps the tween's id.
 * StopEffect cancels the tween by that id and restores the base. StartEffect stops any running
 * effect first, so the base is never captured in the middle of an animation.
 */
using System;
using UnityEngine;

namespace RenteNix
{
	// A looping LeanTween effect on its object; StopEffect puts the object back as it was.
	// value is the strength: pulse/highlight scale fraction, upDown/leftRight units, lightUp 0..1, rotate/shakeRotate degrees.
	public class Highlight : MonoBehaviour
	{
		public HighlightMode mode = HighlightMode.pulse;
		public bool playOnEnable;
		public float value;

		private int tweenId = -1;
		private Vector3 basePosition;
		private Vector3 baseScale;
		private Vector3 baseAngles;
		private Color baseColor;
		private tk2dBaseSprite sprite;
		private tk2dTextMesh text;

		void OnEnable()
		{
			if (playOnEnable)
				StartEffect(mode);
		}

		void OnDestroy()
		{
			StopEffect();
		}

		public void StartEffect(HighlightMode effectMode)
		{
			StopEffect();
			mode = effectMode;
			var t = transform;
			basePosition = t.localPosition;
			baseScale = t.localScale;
			baseAngles = t.localEulerAngles;
			sprite = GetComponent<tk2dBaseSprite>();
			text = GetComponent<tk2dTextMesh>();
			// Colour effects change the sprite if there is one, else the text mesh; with neither,
			// they change nothing.
			baseColor = sprite ? sprite.color : text ? text.color : Color.white;
			// A value of zero or less uses the mode's default, so upDown then moves 10 units.
			float v = value > 0 ? value : DefaultValue(mode);
			LTDescr tween;
			switch (mode)
			{
				case HighlightMode.rotate:
					// rotate ignores v and turns a full circle (0 to -360 degrees) every 2
					// seconds, repeating until cancelled.
					tween = Tween(a => t.localEulerAngles = baseAngles + new Vector3(0, 0, a), 0, -360, 2f).setRepeat(-1);
					break;
				case HighlightMode.upDown:
					tween = PingPong(a => t.localPosition = basePosition + new Vector3(0, a, 0), v, 0.5f);
					break;
				case HighlightMode.leftRight:
					tween = PingPong(a => t.localPosition = basePosition + new Vector3(a, 0, 0), v, 0.5f);
					break;
				case HighlightMode.shakeRotate:
					// Subtracting v/2 centres the swing: with v 10 the angle moves between -5 and
					// +5 degrees around the base.
					tween = PingPong(a => t.localEulerAngles = baseAngles + new Vector3(0, 0, a - v / 2), v, 0.1f);
					break;
				case HighlightMode.lightUp:
					tween = PingPong(a => SetColor(Color.Lerp(baseColor, Color.white, a)), v, 0.5f);
					break;
				case HighlightMode.lightUpOriginColor:
					// Each channel is scaled by 1+a and capped at 1, so a black channel stays
					// black; alpha is kept.
					tween = PingPong(a => SetColor(new Color(Bright(baseColor.r, a), Bright(baseColor.g, a), Bright(baseColor.b, a), baseColor.a)), v, 0.5f);
					break;
				case HighlightMode.highlight:
					// One flash, then it ends by itself.
					tween = Tween(a => t.localScale = baseScale * (1 + a), 0, v, 0.2f).setLoopPingPong(1).setOnComplete(() =>
					{
						// Clearing the id first makes a later StopEffect return early.
						tweenId = -1;
						Restore();
					});
					break;
				default:
					tween = PingPong(a => t.localScale = baseScale * (1 + a), v, 0.4f);
					break;
			}
			tweenId = tween.uniqueId;
		}

		public void StopEffect()
		{
			// Before any StartEffect the base fields are zero, so restoring here would shrink the
			// object to zero scale.
			if (tweenId < 0)
				return;
			LeanTween.cancel(tweenId);
			tweenId = -1;
			Restore();
		}

		private void Restore()
		{
			var t = transform;
			t.localPosition = basePosition;
			t.localScale = baseScale;
			t.localEulerAngles = baseAngles;
			SetColor(baseColor);
		}

		private LTDescr Tween(Action<float> apply, float from, float to, float time)
		{
			return LeanTween.value(gameObject, apply, from, to, time);
		}

		private LTDescr PingPong(Action<float> apply, float amount, float time)
		{
			// Goes from 0 to amount and back with easing, looping until it is cancelled.
			return Tween(apply, 0, amount, time).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
		}

		private void SetColor(Color c)
		{
			if (sprite)
				sprite.color = c;
			else if (text)
				text.color = c;
		}

		private static float Bright(float channel, float amount)
		{
			return Mathf.Min(1, channel * (1 + amount));
		}

		private static float DefaultValue(HighlightMode m)
		{
			switch (m)
			{
				case HighlightMode.upDown:
				case HighlightMode.leftRight:
				case HighlightMode.rotate:
				case HighlightMode.shakeRotate:
					return 10;
				case HighlightMode.lightUp:
				case HighlightMode.lightUpOriginColor:
					return 0.5f;
				default:
					return 0.1f;
			}
		}
	}
}
