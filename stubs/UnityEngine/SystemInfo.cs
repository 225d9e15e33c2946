// Stand-in for the Unity engine (UnityEngine): SystemInfo (the device id is kept in PlayerPrefs).
using System;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		const string DeviceIdKey = "_deviceId";

		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = PlayerPrefs.GetString(DeviceIdKey, "");
				if (id.Length == 0)
				{
					id = Guid.NewGuid().ToString("N");
					PlayerPrefs.SetString(DeviceIdKey, id);
				}
				return id;
			}
		}

		public static string deviceModel { get { return "StandIn"; } }
		public static string deviceName { get { return "StandIn"; } }
		public static string operatingSystem { get { return "StandIn " + Environment.OSVersion.VersionString; } }
	}
}
