// Stand-in for Google Play Games: PlayGamesPlatform (the social platform; signs in as PlayGamesPlatform.StandInAccount, records calls).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly PlayGamesUserProfile user = new PlayGamesUserProfile();

		// The account that sign-in answers with; null = none, sign-in fails.
		public static PlayGamesAccount StandInAccount;
		public static readonly List<string> Calls = new List<string>();
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		// A new platform (signed out) unless it is still the active one: Player.Reset drops it.
		public static PlayGamesPlatform Activate()
		{
			Calls.Add("Activate");
			if (Social.Active != instance)
			{
				instance = new PlayGamesPlatform();
				Social.Active = instance;
			}
			return instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			user.Authenticate(callback);
		}

		public void SignOut()
		{
			Calls.Add("SignOut");
			user.SignOut();
		}
	}
}
