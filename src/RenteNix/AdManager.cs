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
			// The SDK's events are static: static handlers, replaced rather than added, reach the live instance.
			SupersonicEvents.onRewardedVideoAdRewardedEvent -= Rewarded;
			SupersonicEvents.onRewardedVideoAdRewardedEvent += Rewarded;
			SupersonicEvents.onRewardedVideoAdClosedEvent -= Closed;
			SupersonicEvents.onRewardedVideoAdClosedEvent += Closed;
			SupersonicEvents.onRewardedVideoAdShowFailedEvent -= ShowFailed;
			SupersonicEvents.onRewardedVideoAdShowFailedEvent += ShowFailed;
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

		private static void Rewarded(SupersonicPlacement placement)
		{
			Instance.rewarded = true;
			Instance.Raise(Instance.OnRewardVideoSucces);
		}

		// A video closed without its reward counts as failed.
		private static void Closed()
		{
			if (!Instance.rewarded)
				ShowFailed(null);
			Instance.rewarded = false;
		}

		private static void ShowFailed(SupersonicError error)
		{
			Instance.Raise(Instance.OnRewardVideoFailed);
		}

		private void Raise(Action<AdProvider, RewardedVideoSource> e)
		{
			if (e != null)
				e(AdProvider.supersonic, source);
		}
	}
}
