using System.Xml.Linq;

namespace RenteNix
{
	// What the server said about the player at the last hit (the /hit request), kept in Storage.
	public class OnlineInfo : IXmlInfo
	{
		public string UserId { get { return Storage.GetString("online_uid", string.Empty); } set { Storage.SetString("online_uid", value); } }
		public string SID { get { return Storage.GetString("online_sid", string.Empty); } set { Storage.SetString("online_sid", value); } }

		// Players online at the last hit; -1 = unknown (offline).
		public int LastOnlineInfo { get { return Storage.GetInt("online_count", -1); } set { Storage.SetInt("online_count", value); } }

		// 0 = no league position yet.
		public int LastLeaguePosition { get { return Storage.GetInt("online_leaguePosition"); } set { Storage.SetInt("online_leaguePosition", value); } }

		// New position minus the previous one: positive = the player fell back.
		public int LastLeaguePositionDiff { get { return Storage.GetInt("online_leaguePositionDiff"); } set { Storage.SetInt("online_leaguePositionDiff", value); } }
		public long LeaguePoints { get { return Storage.GetLong("online_leaguePoints"); } set { Storage.SetLong("online_leaguePoints", value); } }

		public string LeaguePositionString
		{
			get
			{
				if (LastOnlineInfo == -1)
				{
					return "offline";
				}
				return LastLeaguePosition > 0 ? Utils.GetNumber(LastLeaguePosition) + "." : "---";
			}
		}

		// Reads the answer of the /hit request.
		public void Load(XElement xel)
		{
			UserId = xel.ChildStringValue("uid");
			SID = xel.ChildStringValue("sid");
			LastOnlineInfo = xel.ChildIntValue("online");
			LastLeaguePosition = xel.ChildIntValue("leaguePosition");
			LastLeaguePositionDiff = xel.ChildIntValue("leaguePositionDiff");
			LeaguePoints = xel.ChildIntValue("leaguePoints");
			Storage.Save();
		}

		public void SetOffline()
		{
			LastOnlineInfo = -1;
		}
	}
}
