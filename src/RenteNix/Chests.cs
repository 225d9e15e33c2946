using System.Collections.Generic;
using UnityEngine;

namespace RenteNix
{
	// The booster's chests. The first opens by itself (it shows the video's reward, already paid); each next one
	// becomes claimable in turn and pays its reward after another video.
	public class Chests : MonoBehaviourGM
	{
		public List<TreasureChest> chests = new List<TreasureChest>();

		private int current;

		// Chest i shows RewardVideoCoins * rewardVideoCoefs[times + i], times = the video reward's own step.
		public void Init(int times)
		{
			current = 0;
			var coefs = ConfigGame.rewardVideoCoefs;
			for (int i = 0; i < chests.Count; i++)
			{
				chests[i].SetFirstChest(i == 0);
				chests[i].SetReward(Mathf.RoundToInt((int)gm.freeCoins.RewardVideoCoins * coefs[Mathf.Min(times + i, coefs.Length - 1)]));
				chests[i].ActivateChest();
			}
		}

		public void EnableNextChest()
		{
			if (current + 1 >= chests.Count)
				return;
			current++;
			chests[current].SetChestToClaim();
			chests[current].ActivateChest();
		}

		// The current chest's video was watched: pay it out and open the next one.
		public void ClaimChest()
		{
			var chest = chests[current];
			CoinStore.Credit(chest.GetReward());
			chest.SpawnCoins();
			chest.SetChestWithdrawed();
			EnableNextChest();
		}
	}
}
