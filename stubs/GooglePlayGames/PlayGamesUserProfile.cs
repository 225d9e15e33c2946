// Stand-in for Google Play Games: PlayGamesUserProfile (the local user; Authenticate answers on the next frame).
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesUserProfile : ILocalUser
	{
		public string id { get; private set; }
		public string userName { get; private set; }
		public string AvatarURL { get; private set; }
		public bool authenticated { get; private set; }

		internal PlayGamesUserProfile()
		{
			SignOut();
		}

		public void Authenticate(Action<bool> callback)
		{
			PlayGamesPlatform.Calls.Add("Authenticate");
			ServiceFrame.Next(() =>
			{
				PlayGamesAccount account = PlayGamesPlatform.StandInAccount;
				if (account != null)
				{
					id = account.Id;
					userName = account.Name;
					AvatarURL = account.AvatarURL;
					authenticated = true;
				}
				if (callback != null) callback(account != null);
			});
		}

		internal void SignOut()
		{
			id = "";
			userName = "";
			AvatarURL = "";
			authenticated = false;
		}
	}
}
