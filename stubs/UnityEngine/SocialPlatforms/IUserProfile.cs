// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): IUserProfile.
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}
}
