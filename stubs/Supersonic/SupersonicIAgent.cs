// Stand-in for the Supersonic SDK: SupersonicIAgent (the calls the game makes on the ads agent).
public interface SupersonicIAgent
{
	void start();
	void reportAppStarted();
	void onPause();
	void onResume();
	void initRewardedVideo(string appKey, string userId);
	bool isRewardedVideoAvailable();
	void showRewardedVideo(string placementName);
}
