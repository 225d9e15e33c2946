using UnityEngine;

namespace RenteNix
{
	// The booster after a rewarded video: a row of chests, each further one paid for with another video.
	public class VideoRewardWindow : Window
	{
		// How many boosters were shown (capped at the last coefficient): the step of the next video reward.
		private const string ShowNumberKey = "videoRewardChestShowNumber";

		public Chests chests;

		public override void OnEnable()
		{
			base.OnEnable();
			AdManager.Instance.OnRewardVideoSucces += OnVideoSuccess;
			AdManager.Instance.OnRewardVideoFailed += OnVideoFailed;
		}

		public override void OnDisable()
		{
			base.OnDisable();
			if (AdManager.IsNull)
				return;
			AdManager.Instance.OnRewardVideoSucces -= OnVideoSuccess;
			AdManager.Instance.OnRewardVideoFailed -= OnVideoFailed;
		}

		public override void OnShowWindowStart()
		{
			base.OnShowWindowStart();
			int times = Storage.GetInt(ShowNumberKey);
			chests.Init(times);
			Storage.SetInt(ShowNumberKey, Mathf.Min(times + 1, ConfigGame.rewardVideoCoefs.Length - 1));
		}

		public void ShowVideo()
		{
			AdManager.Instance.ShowRewardedVideo(AdManager.RewardedVideoSource.videoRewardBooster);
		}

		private void OnVideoSuccess(AdManager.AdProvider provider, AdManager.RewardedVideoSource source)
		{
			if (source == AdManager.RewardedVideoSource.videoRewardBooster)
				chests.ClaimChest();
		}

		private void OnVideoFailed(AdManager.AdProvider provider, AdManager.RewardedVideoSource source)
		{
			if (source == AdManager.RewardedVideoSource.videoRewardBooster)
				HideWindow();
		}
	}
}
