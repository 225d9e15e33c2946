using System;
using System.Collections.Generic;
using System.Linq;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// Records what the player does (the analytics trail): each action with its arguments and time.
	public class UserActions : MonoSingletonPersistent<UserActions>
	{
		public enum UserAction
		{
			GAME_START,
			LEVEL_SELECT,
			BONUS_GET,
			TOURNAMENT_START
		}

		public enum BonusType
		{
			FCB_SHARE = 0,
			LIKE = 1,
			COLLECTION_QUEST = 2,
			ROYAL_QUEST = 3,
			MORE_GAMES = 4,
			REWARD_VIDEO = 5
		}

		public class Record
		{
			public UserAction action;
			public string[] args;
			public DateTime time;
		}

		public readonly List<Record> Actions = new List<Record>();

		public int Session { get; private set; }

		// Counts the sessions (one per home-screen start) in Storage.
		public void Init()
		{
			Session = Storage.GetInt("userActionsSession") + 1;
			Storage.SetInt("userActionsSession", Session);
		}

		public void LogAction(UserAction action, params object[] args)
		{
			var record = new Record
			{
				action = action,
				args = args.Select(a => Convert.ToString(a)).ToArray(),
				time = DateTime.Now
			};
			Actions.Add(record);
			DebugUtils.Log("UserAction " + action + " " + string.Join(" ", record.args));
		}
	}
}
