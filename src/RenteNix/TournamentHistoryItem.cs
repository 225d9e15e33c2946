using UnityEngine;

namespace RenteNix
{
	// One row of the tournament history: machine, final position and the player's prize.
	public class TournamentHistoryItem : MonoBehaviourGM
	{
		public Transform itemsObject;
		public tk2dTextMesh nameText;
		public tk2dTextMesh positionText;
		public tk2dTextMesh prizeText;
		public tk2dSprite background;

		private const float VisibleBorder = 250;
		private bool lastActivated = true;

		public void Set(int index, UserTournamentInfo info)
		{
			var mi = gm.GetMachineInfoByAssetNum(info.automatId);
			nameText.text = mi != null ? mi.name : "-";
			positionText.text = info.position > 0 ? Utils.GetNumber((int)info.position) + "." : "-";
			prizeText.text = info.hasWin ? Utils.GetNumberWithSign((int)info.win) : "-";
			// Striped rows.
			background.GetComponent<Renderer>().enabled = index % 2 == 0;
		}

		// Shown only while near the list's visible centre (itemsObject).
		public bool CheckActivation()
		{
			float y = itemsObject.InverseTransformPoint(transform.position).y;
			bool active = y >= -VisibleBorder && y <= VisibleBorder;
			if (active != lastActivated)
			{
				gameObject.SetActive(active);
				lastActivated = active;
			}
			return active;
		}
	}
}
