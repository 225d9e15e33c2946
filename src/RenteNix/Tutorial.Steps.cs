namespace RenteNix
{
	public partial class Tutorial
	{
		// Ends the shown step: it is stored as seen, the target gets its layer and clicks back, and the next step of
		// the same group follows (moving over from this one); otherwise the tutorial hides.
		private void HideTutorial()
		{
			if (!tutorialActive)
				return;
			tutorialActive = false;
			clickEnd = false;
			if (tutObject)
			{
				var ui = tutObject.GetComponent<tk2dUIItem>();
				if (ui)
					ui.OnClick -= HideTutorial;
				tutObject.layer = objLayer;
				tutObject = null;
			}
			Storage.SetBool("tut_" + activeID, true);
			GoogleAnalyticsFirstPassEvent();
			uiCamera.AssignRaycastLayerMask(-1);
			if (arrowHighlight)
			{
				Destroy(arrowHighlight);
				arrowHighlight = null;
			}
			var next = actualGroup > 0 ? WannaShowTutorial(mode, false) : null;
			if (next != null && next.group == actualGroup && ShowTutorial(next, true))
				return;
			actualGroup = -1;
			arrow.Hide();
			queen.Hide();
			shade.Hide();
			spotlight.Deactivate();
		}
	}
}
