// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): ISocialPlatform.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
	}
}
