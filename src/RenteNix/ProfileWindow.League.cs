using System.Collections;
using System.Xml.Linq;
using UnityEngine;

namespace RenteNix
{
	// The league standings page: rows built from the server's /league answer.
	public partial class ProfileWindow
	{
		private const float LeagueRowHeight = 40f;
		private const int LeagueVisibleRows = 12;
		private const int LeagueRowsPerFrame = 20;

		private Vector3 leagueRowStart;
		private bool leagueRowStartKnown;

		// Readies the standings for a new answer: the old rows go, the template hides, the list scrolls with the drag.
		private void Init()
		{
			if (!leagueRowStartKnown)
			{
				leagueRowStart = leaguePosItem.transform.localPosition;
				leagueRowStartKnown = true;
			}
			leaguePositionItems.OnUpdatePosition = UpdateLeaguePositionItems;
			leaguPosFocus.SetParent(leaguePositionItems.gameObject);
			leaguPosFocus.Deactivate();
			for (int i = 0; i < addedItems.Count; i++)
				Destroy(addedItems[i].gameObject);
			addedItems.Clear();
			leaguePosItem.gameObject.Deactivate();
		}

		// One row per <user> of <league>, the player's own highlighted and scrolled into view.
		private IEnumerator ParseLeague(string data)
		{
			var result = new XMLResult(data);
			XElement league = result.IsOK ? result.Root.Element("league") : null;
			if (league == null)
			{
				ShowLeagueError();
				yield break;
			}
			Init();
			int myRow = 0;
			foreach (var user in league.Elements("user"))
			{
				int i = addedItems.Count;
				// Fresh clones of the hidden template: a row keeps its last shown state for CheckActivation.
				var item = Instantiate(leaguePosItem);
				item.transform.SetParent(leaguePosItem.transform.parent, false);
				item.transform.localPosition = leagueRowStart - new Vector3(0, i * LeagueRowHeight, 0);
				item.transform.localScale = leaguePosItem.transform.localScale;
				bool me = user.ChildStringValue("uid") == gm.onlineInfo.UserId;
				item.Set(i, user.ChildIntValue("online") == 1, user.ChildIntValue("position"), user.ChildStringValue("name"),
					user.ChildIntValue("level"), (long)user.ChildDoubleValue("points"), me);
				item.loaded = true;
				item.gameObject.Activate();
				addedItems.Add(item);
				if (me)
				{
					myRow = i;
					leaguPosFocus.SetParent(item.gameObject);
					leaguPosFocus.transform.localPosition = Vector3.zero;
					leaguPosFocus.Activate();
				}
				if (addedItems.Count % LeagueRowsPerFrame == 0)
					yield return null;
			}
			float size = Mathf.Max(0, addedItems.Count - LeagueVisibleRows) * LeagueRowHeight;
			leaguePositionItems.InitPositionToMax();
			leaguePositionItems.InitDrag(size, Mathf.Clamp((myRow - LeagueVisibleRows / 2) * LeagueRowHeight, 0, size));
			UpdateLeaguePositionItems(0);
		}
	}
}
