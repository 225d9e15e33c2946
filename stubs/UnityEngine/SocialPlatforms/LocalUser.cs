// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the local user of the default platform (never authenticated).
using System;

namespace UnityEngine.SocialPlatforms
{
	internal sealed class LocalUser : ILocalUser
	{
		public string id { get { return "0"; } }
		public string userName { get { return "Lerpz"; } }
		public bool authenticated { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			callback?.Invoke(false);
		}
	}
}
