/*
 * Bonus game slot on the daily bonus screen. It shows a bonus icon for a machine asset number and
 * can show a selection frame with a start button just in front of it. It can also shake the icon
 * until stopped.
 */
using UnityEngine;
using Libs;
using SolvoTix;

namespace RenteNix
{
	public class DailyBonusGame : MonoBehaviour
	{
		[Space(10)]
		public tk2dSprite bonusIcon;
		public GameObject ram;
		public AlphaHelper startButton;

		private void Awake()
		{
			Assert.IsAssigned(bonusIcon);
			Assert.IsAssigned(ram);
			Assert.IsAssigned(startButton);
		}

		private void OnEnable()
		{
			bonusIcon.SetAlpha(1);
		}

		public int BonusGameId
		{
			get; private set;
		}

		public void SetSprite(bool show, int assetNum)
		{
			bonusIcon.gameObject.SetActive(show);
			if (show)
			{
				// A hidden slot keeps whatever id it had before.
				BonusGameId = assetNum;
				if (assetNum > 0)
				{
					bonusIcon.SetSprite("bonus" + assetNum);
				}
			}
		}

		public void ActivateRam(bool act)
		{
			ram.SetActive(act);
			if (act)
			{
				var p = transform.position;
				// The frame is moved 0.2 in front of the slot and the start button another 0.2 in
				// front of the frame.
				p.z += -0.2f;
				ram.transform.position = p;
				p.z += -0.2f;
				startButton.transform.position = p;
			}
		}

		public void HighlightIcon()
		{
			if (!bonusIcon.gameObject.activeSelf)
			{
				return;
			}
			// Rocks the icon 4 degrees back and forth with no end, until StopHighlightIcon cancels
			// it.
			LeanTween.rotateAround(bonusIcon.gameObject, -Vector3.forward, 4, 0.4f).setEase(LeanTweenType.easeShake).setLoopPingPong().setRepeat(-1);
		}

		public void StopHighlightIcon()
		{
			LeanTween.cancel(bonusIcon.gameObject);
			bonusIcon.transform.rotation = Quaternion.identity;
		}

		public void AnimateIconAlpha(float a)
		{
			bonusIcon.AnimateAlpha(1, a, 0.6f);
		}
	}
}
