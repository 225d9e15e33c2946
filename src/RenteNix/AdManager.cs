using System;
using SolvoTix;

namespace RenteNix
{
	// Rewarded videos through the Supersonic SDK. The result goes to every listener with the source that asked.
	public class AdManager : MonoSingletonPersistent<AdManager>
	{
		public enum AdProvider
		{
			supersonic
		}

		public enum RewardedVideoSource
		{
			freeCoinsItem,
			rateUs,
			videoRewardBooster
		}

		private const string AppKey = "rentenix";

		public event Action<AdProvider, RewardedVideoSource> OnRewardVideoSucces;
		public event Action<AdProvider, RewardedVideoSource> OnRewardVideoFailed;

		private bool inited;
		private bool rewarded;
		private RewardedVideoSource source;

		public void Init()
		{
			if (inited)
				return;
			inited = true;
			Supersonic.Agent.initRewardedVideo(AppKey, MonoSingleton<GameManager>.Instance.onlineInfo.UserId);
			SupersonicEvents.onRewardedVideoAdRewardedEvent += OnRewarded;
			SupersonicEvents.onRewardedVideoAdClosedEvent += OnClosed;
			SupersonicEvents.onRewardedVideoAdShowFailedEvent += OnShowFailed;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (!inited)
				return;
			SupersonicEvents.onRewardedVideoAdRewardedEvent -= OnRewarded;
			SupersonicEvents.onRewardedVideoAdClosedEvent -= OnClosed;
			SupersonicEvents.onRewardedVideoAdShowFailedEvent -= OnShowFailed;
		}

		public bool IsRewardedVideoAvailable()
		{
			Init();
			return Supersonic.Agent.isRewardedVideoAvailable();
		}

		public void ShowRewardedVideo(RewardedVideoSource videoSource)
		{
			Init();
			source = videoSource;
			rewarded = false;
			Supersonic.Agent.showRewardedVideo(videoSource.ToString());
		}

		private void OnRewarded(SupersonicPlacement placement)
		{
			rewarded = true;
			if (OnRewardVideoSucces != null)
				OnRewardVideoSucces(AdProvider.supersonic, source);
		}

		// A video closed without its reward counts as failed.
		private void OnClosed()
		{
			if (!rewarded)
				OnShowFailed(null);
			rewarded = false;
		}

		private void OnShowFailed(SupersonicError error)
		{
			if (OnRewardVideoFailed != null)
				OnRewardVideoFailed(AdProvider.supersonic, source);
		}
	}
}
