using System;
using Assets.Scripts.GlobalMachine;
using SolvoTix;

namespace RenteNix
{
	// Asks the server for its time (and the wanted version) and tells every listener.
	public class ServerTimeInfo : MonoSingletonPersistent<ServerTimeInfo>
	{
		public event Action<DateTime, bool> OnGetServerTime;

		private bool requesting;

		// One request at a time; its answer reaches every listener.
		public void GetTimeFromServer()
		{
			if (requesting)
				return;
			requesting = true;
			var gm = MonoSingleton<GameManager>.Instance;
			StartCoroutine(HTTP.Post(gm.urls.Get("serverTime"), HTTP.Query(gm.onlineInfo.UserId), OnAnswer));
		}

		private void OnAnswer(string answer)
		{
			requesting = false;
			var result = new XMLResult(answer);
			bool ok = result.IsOK && result.Root.Element("time") != null;
			DateTime time = DateTime.Now;
			if (ok)
			{
				time = Utils.TimeStampToDateTime(result.Root.ChildDoubleValue("time"));
				GameManagerStatics.serverTime = time;
				MonoSingleton<GameManager>.Instance.wantedVersion = result.Root.ChildStringValue("wantedVersion");
			}
			if (OnGetServerTime != null)
				OnGetServerTime(time, ok);
		}
	}
}
