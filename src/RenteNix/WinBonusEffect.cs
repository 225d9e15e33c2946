using UnityEngine;

namespace RenteNix
{
	// A pop of the object while it is active; it deactivates itself afterwards.
	public class WinBonusEffect : MonoBehaviour
	{
		public float duration = 1.5f;

		void OnEnable()
		{
			transform.localScale = Vector3.zero;
			LeanTween.scale(gameObject, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack);
			LeanTween.delayedCall(duration, () =>
			{
				if (this)
					gameObject.SetActive(false);
			});
		}
	}
}
