// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the default platform, whose user never signs in.
using System;

namespace UnityEngine.SocialPlatforms
{
	internal sealed class LocalSocialPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			user.Authenticate(callback);
		}
	}
}
