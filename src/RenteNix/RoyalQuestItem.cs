/*
 * Shows one royal quest's next level to claim. Init picks the quest by index and calls Refresh,
 * which compares the global stat with that level's end value to fill the texts and the bar and to
 * decide whether the claim button shows. ClaimReward raises the claimed level by one and grants
 * the reward that Refresh last computed. It then logs the action, refreshes the window's tabs and
 * refreshes this row. The click handler is attached only while the component is enabled.
 */
using Fortune;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// One row of the royal quests tab: the level to claim next, its target, the progress to it and its reward.
	public class RoyalQuestItem : MonoBehaviourGM, IQuestItem
	{
		public tk2dTextMesh level;
		public tk2dTextMesh description;
		public tk2dTextMesh progressText;
		public tk2dClippedSprite progressBar;
		public tk2dTextMesh coins;
		public tk2dUIItem claimButton;
		public GameObject infoDone;

		private RoyalQuest quest;
		private QuestsMenuWindow questWindow;
		private int reward;

		void OnEnable()
		{
			claimButton.OnClick += ClaimReward;
		}

		void OnDisable()
		{
			claimButton.OnClick -= ClaimReward;
		}

		public string Init(QuestsMenuWindow qw, int index)
		{
			questWindow = qw;
			quest = gm.quests.royalQuests[index];
			Refresh();
			return quest.statName;
		}

		// All levels claimed: the last level shows as done.
		private void Refresh()
		{
			int stat = (int)gm.globalStats.GetStat(quest.statName);
			int claimed = quest.ClaimedLevel;
			bool done = claimed >= quest.levelRewards.Count;
			// Once every level is claimed, lvl stays on the final level, so the target and reward
			// shown are that level's rather than one past it. Example: with 3 level rewards and
			// claimed at 3, lvl is 2 and the row shows Level 3.
			int lvl = done ? claimed - 1 : claimed;
			int end = quest.GetEndValue(lvl);
			reward = quest.GetReward(lvl);
			level.text = CTranslation.Instance.GetText("Base.Level") + " " + Utils.GetNumber(lvl + 1);
			description.text = string.Format(CTranslation.Instance.GetText("Quests." + quest.statName), Utils.GetNumber(end));
			description.transform.localScale = new Vector3(quest.textScale, quest.textScale, 1);
			progressText.text = Utils.GetNumber(Mathf.Min(stat, end)) + " / " + Utils.GetNumber(end);
			progressBar.ClipRect = new Rect(0, 0, Mathf.Clamp01(stat / (float)end), 1);
			coins.text = Utils.GetNumberWithSign(reward);
			infoDone.SetActive(done);
			coins.gameObject.SetActive(!done);
			claimButton.gameObject.SetActive(!done && quest.GetAchievedLevel(stat) > claimed);
		}

		public void ClaimReward()
		{
			quest.ClaimedLevel = quest.ClaimedLevel + 1;
			gm.IncActualCredits(reward);
			MonoSingletonPersistent<UserActions>.Instance.LogAction(UserActions.UserAction.BONUS_GET, (int)UserActions.BonusType.ROYAL_QUEST, reward);
			questWindow.RafreshTabsInfo();
			Refresh();
		}
	}
}
