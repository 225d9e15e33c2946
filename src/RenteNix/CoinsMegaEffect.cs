/*
 * Enabling the object starts a rain: count copies of the coin template appear at random x on the
 * top edge and each falls to the bottom in half the duration; spawns are spread over the first
 * half. After a further half it deactivates itself. Init hides both the object and the template.
 */
using System.Collections;
using UnityEngine;

namespace RenteNix
{
	// A rain of coins while the object is active; it deactivates itself when the coins have fallen.
	public class CoinsMegaEffect : MonoBehaviour
	{
		public tk2dSprite coin;

		/// <summary>
		/// Subclasses change these in Awake, which runs before OnEnable starts the rain.
		/// </summary>
		protected int count = 30;
		protected float duration = 2f;
		protected float width = 900;
		protected float height = 900;
		private string spriteName = "coin";
		private float scale = 1;

		public void Init()
		{
			gameObject.SetActive(false);
			coin.gameObject.SetActive(false);
		}

		public void Init(string spriteName, float scale)
		{
			this.spriteName = spriteName;
			this.scale = scale;
			Init();
		}

		void OnEnable()
		{
			StartCoroutine(Rain());
		}

		private IEnumerator Rain()
		{
			for (int i = 0; i < count; i++)
			{
				var c = Instantiate(coin);
				c.transform.SetParent(transform, false);
				c.SetSprite(spriteName);
				c.transform.localScale = Vector3.one * scale;
				// x lies between -width/2 and width/2, e.g. -450 to 450 for the default width.
				c.transform.localPosition = new Vector3(Random.Range(-width, width) / 2, height / 2, -1);
				c.gameObject.SetActive(true);
				var go = c.gameObject;
				LeanTween.moveLocalY(go, -height / 2, duration / 2).setEase(LeanTweenType.easeInQuad).setOnComplete(() => Destroy(go));
				// Example: 30 coins over 2 s spawn one every 1/30 s; the last appears near 1 s and
				// lands near 2 s, when the final wait ends.
				yield return new WaitForSeconds(duration / 2 / count);
			}
			yield return new WaitForSeconds(duration / 2);
			// Deactivating stops the coroutine; enabling the object again starts a new rain.
			gameObject.SetActive(false);
		}
	}
}
