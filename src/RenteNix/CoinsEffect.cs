/*
 * Spawns coin copies at startObject and tweens them to endObject one after another, calling onEnd
 * with the amount when the last one arrives.
 */
using System;
using UnityEngine;

namespace RenteNix
{
	// Coins fly from startObject to endObject; onEnd gets the amount when the last one lands.
	public class CoinsEffect : MonoBehaviour
	{
		public enum EffectMode
		{
			objects
		}

		private const float FlyTime = 0.6f;
		private const float Spacing = 0.05f;

		public EffectMode effectMode = EffectMode.objects;
		public GameObject startObject;
		public GameObject endObject;
		public GameObject coinPrefab;

		public void Show(int amount, Action<int> onEnd = null)
		{
			// One coin per 100, kept between 3 and 12: 250 gives 3, 800 gives 8, 5000 gives 12.
			int count = Mathf.Clamp(amount / 100, 3, 12);
			// A missing start or end object falls back to this object's position.
			Vector3 from = startObject ? startObject.transform.position : transform.position;
			Vector3 to = endObject ? endObject.transform.position : transform.position;
			for (int i = 0; i < count; i++)
			{
				var coin = Instantiate(coinPrefab);
				coin.transform.SetParent(transform, true);
				coin.transform.position = from;
				bool last = i == count - 1;
				// Each coin starts 0.05 s after the previous one, so 12 coins finish after 11 *
				// 0.05 + 0.6 = 1.15 s.
				LeanTween.move(coin, to, FlyTime).setDelay(i * Spacing).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
				{
					Destroy(coin);
					// Only the last coin calls onEnd, so it fires once per Show.
					if (last && onEnd != null)
						onEnd(amount);
				});
			}
		}
	}
}
