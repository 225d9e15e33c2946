// Stand-in for 2D Toolkit: the renderer bounds of sprites and text meshes (hooked into the engine's Renderer.BoundsProvider).
using System;
using UnityEngine;

internal static class Tk2dBounds
{
	static readonly Func<GameObject, Bounds?> provider = Provide;
	static Func<GameObject, Bounds?> previous;

	public static void Install()
	{
		if (Renderer.BoundsProvider == provider)
		{
			return;
		}
		previous = Renderer.BoundsProvider;
		Renderer.BoundsProvider = provider;
	}

	static Bounds? Provide(GameObject go)
	{
		tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
		if (text != null)
		{
			return text.WorldBounds();
		}
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		if (sprite != null)
		{
			return sprite.WorldBounds();
		}
		return previous != null ? previous(go) : null;
	}
}
