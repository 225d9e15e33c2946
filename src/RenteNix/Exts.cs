/*
 * Extension helpers for GameObjects, components, tk2d sprites and text meshes, lists and camera
 * anchors: activation, parenting, single position axes, alpha and counting tweens, fitting a
 * translated text to a width, and random picks.
 */
using System;
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	public static class Exts
	{
		public static void Activate(this GameObject go)
		{
			go.SetActive(true);
		}

		public static void Deactivate(this GameObject go)
		{
			go.SetActive(false);
		}

		public static void Activate(this Component c)
		{
			c.gameObject.SetActive(true);
		}

		public static void Deactivate(this Component c)
		{
			c.gameObject.SetActive(false);
		}

		public static void SetActive(this Component c, bool active)
		{
			c.gameObject.SetActive(active);
		}

		public static void SetParent(this GameObject go, GameObject parent)
		{
			// worldPositionStays is false, so the local position, rotation and scale are kept
			// under the new parent.
			go.transform.SetParent(parent.transform, false);
		}

		public static void SetParent(this Component c, GameObject parent)
		{
			c.gameObject.SetParent(parent);
		}

		public static void SetLocalPositionX(this GameObject go, float x)
		{
			// localPosition is a struct copy, so the whole vector is rebuilt and assigned back.
			var p = go.transform.localPosition;
			go.transform.localPosition = new Vector3(x, p.y, p.z);
		}

		public static void SetLocalPositionY(this GameObject go, float y)
		{
			var p = go.transform.localPosition;
			go.transform.localPosition = new Vector3(p.x, y, p.z);
		}

		public static void SetLocalPositionZ(this GameObject go, float z)
		{
			var p = go.transform.localPosition;
			go.transform.localPosition = new Vector3(p.x, p.y, z);
		}

		// Runs the action on a snapshot of the direct children, so it may move or destroy them.
		public static void ActionOnChilds(this GameObject go, Action<GameObject> action)
		{
			var children = new List<GameObject>();
			foreach (Transform child in go.transform)
				children.Add(child.gameObject);
			foreach (var child in children)
				action(child);
		}

		public static tk2dSprite Get2dSprite(this GameObject go)
		{
			return go.GetComponent<tk2dSprite>();
		}

		public static void SetAlpha(this tk2dBaseSprite sprite, float alpha)
		{
			// color is a struct; the alpha is changed on a copy that is then assigned back.
			var c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}

		public static void AnimateAlpha(this tk2dBaseSprite sprite, float from, float to, float time, Action onEnd = null)
		{
			// Set right away so the first frame already shows the start value.
			sprite.SetAlpha(from);
			var tween = LeanTween.value(sprite.gameObject, a => sprite.SetAlpha(a), from, to, time);
			if (onEnd != null)
				tween.setOnComplete(onEnd);
		}

		public static void SetColor(this tk2dTextMesh tm, int r, int g, int b, float a = 1)
		{
			tm.color = new Color(r / 255f, g / 255f, b / 255f, a);
		}

		public static void SetColor(this tk2dTextMesh tm, Color color)
		{
			tm.color = color;
		}

		// Counts the coin text from one amount to the other.
		public static void AnimateTextMeshWithSign(this tk2dTextMesh tm, float time, long from, long to, Action onEnd)
		{
			tm.text = Utils.GetNumberWithSign(from);
			// The count is computed in double and rounded: from 100 to 600 at t = 0.5 shows 350.
			LeanTween.value(tm.gameObject, t => tm.text = Utils.GetNumberWithSign(from + (long)Math.Round((to - from) * (double)t)), 0f, 1f, time)
				.setOnComplete(() =>
				{
					// The end sets the exact target, whatever the last tween step showed.
					tm.text = Utils.GetNumberWithSign(to);
					if (onEnd != null)
						onEnd();
				});
		}

		// Fits a translated text: none = the default scale, scale = value percent of it, scaleToWidth = at most value
		// units wide, scaleToParentSprite = at most the width of the parent's sprite.
		public static void RefreshByTranslationShowModifier(tk2dTextMesh tm, CTranslation.ShowModifier modifier, Vector3 defaultScale)
		{
			// Stays 0 for none and for a parent without a sprite, which means no width limit.
			float maxWidth = 0;
			switch (modifier.modifier)
			{
				case CTranslation.TextShowModifier.scale:
					// Percent scaling returns at once, without any width check.
					tm.scale = defaultScale * (modifier.value / 100f);
					return;
				case CTranslation.TextShowModifier.scaleToWidth:
					maxWidth = modifier.value;
					break;
				case CTranslation.TextShowModifier.scaleToParentSprite:
					var parent = tm.transform.parent;
					var sprite = parent ? parent.GetComponent<tk2dBaseSprite>() : null;
					if (sprite)
						maxWidth = sprite.GetComponent<Renderer>().bounds.size.x;
					break;
			}
			// Resetting before measuring makes the shrink start from the default each time, not
			// from an earlier shrink.
			tm.scale = defaultScale;
			if (maxWidth <= 0)
				return;
			float width = tm.GetEstimatedMeshBoundsForString(tm.text).size.x;
			// Example: a text 300 wide with a limit of 200 gets two thirds of the default scale.
			if (width > maxWidth)
				tm.scale = defaultScale * (maxWidth / width);
		}

		public static void ClearItems<T>(this List<T> list)
		{
			if (list != null)
				list.Clear();
		}

		public static T LastItem<T>(this List<T> list)
		{
			// Throws on an empty list.
			return list[list.Count - 1];
		}

		public static int RandomIndex<T>(this List<T> list)
		{
			// The upper bound of the int Range is exclusive, so the result is 0 to Count - 1; an
			// empty list gives 0.
			return UnityEngine.Random.Range(0, list.Count);
		}

		public static T RandomItemAndRemove<T>(this List<T> list)
		{
			// On an empty list the index is 0 and the lookup throws.
			int index = list.RandomIndex();
			T item = list[index];
			list.RemoveAt(index);
			return item;
		}

		public static void SetOffsetX(this tk2dCameraAnchor anchor, float x)
		{
			anchor.AnchorOffsetPixels = new Vector2(x, anchor.AnchorOffsetPixels.y);
		}

		public static void SetOffsetY(this tk2dCameraAnchor anchor, float y)
		{
			anchor.AnchorOffsetPixels = new Vector2(anchor.AnchorOffsetPixels.x, y);
		}

		// Moves the anchor's offset and returns the new offset.
		public static Vector2 Translate(this tk2dCameraAnchor anchor, float x, float y)
		{
			anchor.AnchorOffsetPixels = anchor.AnchorOffsetPixels + new Vector2(x, y);
			return anchor.AnchorOffsetPixels;
		}
	}
}
