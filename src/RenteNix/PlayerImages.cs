using System;
using System.Collections;
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// Player avatars: downloaded from the "avatar" URL setting + id, kept for the whole run.
	public class PlayerImages : MonoSingleton<PlayerImages>
	{
		private static readonly Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();
		private static readonly HashSet<string> loading = new HashSet<string>();

		// The cached avatar, or null (its download then starts).
		public Texture2D GetTexture(string id)
		{
			Texture2D texture;
			if (cache.TryGetValue(id, out texture) && texture != null)
				return texture;
			GetTexture(id, null, 0);
			return null;
		}

		// onLoaded gets the avatar, or null when it cannot be loaded. size (the wanted edge) is not applied: avatars come as sent.
		public void GetTexture(string id, Action<Texture2D> onLoaded, int size)
		{
			Texture2D texture;
			if (!string.IsNullOrEmpty(id) && cache.TryGetValue(id, out texture) && texture != null)
			{
				if (onLoaded != null)
					onLoaded(texture);
				return;
			}
			if (string.IsNullOrEmpty(id) || (onLoaded == null && loading.Contains(id)))
			{
				if (onLoaded != null)
					onLoaded(null);
				return;
			}
			StartCoroutine(Load(id, onLoaded));
		}

		private IEnumerator Load(string id, Action<Texture2D> onLoaded)
		{
			loading.Add(id);
			using (var www = new WWW(MonoSingleton<GameManager>.Instance.urls.Get("avatar") + WWW.EscapeURL(id)))
			{
				yield return www;
				loading.Remove(id);
				Texture2D texture = null;
				if (www.error == null)
					cache[id] = texture = www.texture;
				if (onLoaded != null)
					onLoaded(texture);
			}
		}
	}
}
