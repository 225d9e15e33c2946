// Stand-in for the Supersonic SDK: the agent behind Supersonic.Agent (a shown video rewards and closes on the next frame).
internal sealed class SupersonicStandInAgent : SupersonicIAgent
{
	public void start() { Supersonic.Calls.Add("start"); }
	public void reportAppStarted() { Supersonic.Calls.Add("reportAppStarted"); }
	public void onPause() { Supersonic.Calls.Add("onPause"); }
	public void onResume() { Supersonic.Calls.Add("onResume"); }
	/// <summary>
	/// Only records the call with its arguments; nothing is initialised.
	/// </summary>
	public void initRewardedVideo(string appKey, string userId) { Supersonic.Calls.Add("initRewardedVideo " + appKey + " " + userId); }

	public bool isRewardedVideoAvailable()
	{
		return Supersonic.StandInVideoAvailable;
	}

	public void showRewardedVideo(string placementName)
	{
		Supersonic.Calls.Add("showRewardedVideo " + placementName);
		bool available = Supersonic.StandInVideoAvailable;
		ServiceFrame.Next(() =>
		{
			if (available)
			{
				SupersonicEvents.RewardedVideoRewarded(new SupersonicPlacement(placementName, "Virtual Item", 1));
				SupersonicEvents.RewardedVideoClosed();
			}
			else
			{
				SupersonicEvents.RewardedVideoShowFailed(new SupersonicError(509, "Show Fail - No ads to show"));
			}
		});
	}
}
