// Stand-in for the Supersonic SDK: SupersonicEvents (the rewarded video events).
using System;

public static class SupersonicEvents
{
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<SupersonicError> onRewardedVideoAdShowFailedEvent;

	internal static void RewardedVideoRewarded(SupersonicPlacement placement)
	{
		if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
	}

	internal static void RewardedVideoClosed()
	{
		if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
	}

	internal static void RewardedVideoShowFailed(SupersonicError error)
	{
		if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error);
	}
}
