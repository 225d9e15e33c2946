// Stand-in for Google Play Games: the local account that sign-in answers with (set by the host from its settings).
namespace GooglePlayGames
{
	public class PlayGamesAccount
	{
		public string Name;
		public string Id;
		public string AvatarURL;

		public PlayGamesAccount(string name, string id, string avatarUrl)
		{
			Name = name;
			Id = id;
			AvatarURL = avatarUrl;
		}
	}
}
