using System;
using SolvoTix;

namespace RenteNix
{
	// The end of a tournament: the final position and prize; OK closes it and runs the caller's action.
	public class TournamentWinWindow : Window
	{
		public tk2dTextMesh positionText;
		public tk2dTextMesh prizeText;
		public tk2dTextMesh infoText;
		public tk2dUIItem okButton;

		private Action onOK;

		public override void OnEnable()
		{
			base.OnEnable();
			okButton.OnClick += ClickOK;
		}

		public override void OnDisable()
		{
			base.OnDisable();
			okButton.OnClick -= ClickOK;
		}

		// failed: the prize could not be claimed.
		public void InitWindow(UserTournamentPositionInfo info, Action onOK, bool failed)
		{
			this.onOK = onOK;
			var tr = CTranslation.Instance;
			int position = info != null ? (int)info.endPosition : 0;
			int prize = info != null && !failed ? (int)info.endPrize : 0;
			positionText.text = tr.GetText("Tournaments.MyPosition") + ": " + Utils.GetNumber(position);
			prizeText.text = tr.GetText("Tournaments.MyPrize") + ": " + Utils.GetNumberWithSign(prize);
			infoText.text = tr.GetText(failed ? "Profile.Error" : "Base.Completed");
		}

		private void ClickOK()
		{
			var action = onOK;
			onOK = null;
			ShowWindow(false, action);
		}
	}
}
