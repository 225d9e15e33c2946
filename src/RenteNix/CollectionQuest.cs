/*
 * A quest to collect a number of items in one machine; the collected count and the claim state
 * live in Storage under keys built from machineAsset, so progress persists per machine.
 */
using System.Xml.Linq;

namespace RenteNix
{
	// Collect `needed` items in one machine; the reward is claimed once (ClaimedLevel 1).
	public class CollectionQuest : Quest
	{
		public CollectionQuest(XElement xel) : base(xel)
		{
		}

		/// <summary>
		/// Comes from the config only and is not saved.
		/// </summary>
		public int needed { get; set; }

		public int collected { get { return Storage.GetInt(Key("collected")); } set { Storage.SetInt(Key("collected"), value); } }

		private string Key(string what)
		{
			// E.g. "collection_" + machineAsset + "_collected" for the count and "_claim" for the
			// claim.
			return "collection_" + machineAsset + "_" + what;
		}

		public override void Load(XElement xel)
		{
			base.Load(xel);
			needed = xel.IntAttribute("needed");
			// The saved claim is read after the base load has set machineAsset, which the keys
			// need.
			LoadInfo();
		}

		public override void LoadInfo()
		{
			claimedLevel = Storage.GetInt(Key("claim"));
		}

		public override void SaveInfo()
		{
			Storage.SetInt(Key("claim"), claimedLevel);
		}

		public bool IsDone()
		{
			return collected >= needed;
		}

		public bool RewardClaimed()
		{
			return claimedLevel > 0;
		}

		public void SetDone()
		{
			ClaimedLevel = 1;
		}

		/// <summary>
		/// 1 only while the quest is done and not yet claimed, else 0.
		/// </summary>
		public override int GetPending(GameManager gm)
		{
			return IsDone() && !RewardClaimed() ? 1 : 0;
		}
	}
}
