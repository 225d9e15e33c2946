using System.Collections.Generic;
using UnityEngine;

namespace RenteNix
{
	// The booster's chests. The first opens by itself; each next one becomes claimable in turn and pays
	// RewardVideoCoins * rewardVideoCoefs[its index]. The count of chests opened is kept for the next video's reward.
	public class Chests : MonoBehaviourGM
	{
		public List<TreasureChest> chests = new List<TreasureChest>();

		private int current;

		public void Init()
		{
			current = 0;
			Storage.SetInt("videoRewardChestShowNumber", 0);
			var coefs = ConfigGame.rewardVideoCoefs;
			for (int i = 0; i < chests.Count; i++)
			{
				chests[i].SetFirstChest(i == 0);
				chests[i].SetReward(Mathf.RoundToInt((int)gm.freeCoins.RewardVideoCoins * coefs[Mathf.Min(i, coefs.Length - 1)]));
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
			gm.IncActualCredits(chest.GetReward());
			gm.SaveStats();
			Storage.SetInt("videoRewardChestShowNumber", Mathf.Min(current, ConfigGame.rewardVideoCoefs.Length - 1));
			chest.SpawnCoins();
			chest.SetChestWithdrawed();
			EnableNextChest();
		}
	}
}
