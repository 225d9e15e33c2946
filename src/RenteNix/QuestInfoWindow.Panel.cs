using System.Collections;
using UnityEngine;

namespace RenteNix
{
	// The panel (the anchor and what it holds) slides down from above the screen, stays a while (or until closed) and slides back up.
	public partial class QuestInfoWindow
	{
		private const float PanelSlide = 160f;
		private const float PanelSlideTime = 0.4f;

		private IEnumerator ShowCurrentQuestInfo(float seconds)
		{
			close = false;
			anchor.gameObject.SetActive(true);
			yield return StartCoroutine(SlidePanel(-PanelSlide));
			for (float shown = 0; shown < seconds && !close; shown += Time.deltaTime)
			{
				yield return null;
			}
		}

		private IEnumerator HideCurrentQuestInfo()
		{
			yield return StartCoroutine(SlidePanel(PanelSlide));
			anchor.gameObject.SetActive(false);
		}

		private IEnumerator SlidePanel(float by)
		{
			float from = anchor.AnchorOffsetPixels.y;
			LeanTween.value(gameObject, anchor.SetOffsetY, from, from + by, PanelSlideTime).setEase(LeanTweenType.easeInOutQuad);
			yield return new WaitForSeconds(PanelSlideTime);
			anchor.SetOffsetY(from + by);
		}
	}
}
