using Fortune;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// One row of the royal quests tab: the next level's target, the progress to it and its reward.
	public class RoyalQuestItem : MonoBehaviourGM, IQuestItem
	{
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

		private void Refresh()
		{
			int stat = (int)gm.globalStats.GetStat(quest.statName);
			int levels = quest.levelRewards.Count;
			int claimed = quest.ClaimedLevel;
			bool done = claimed >= levels;
			int level = Mathf.Min(claimed, levels - 1);
			int end = levels > 0 ? quest.GetEndValue(level) : 0;
			reward = levels > 0 ? quest.GetReward(level) : 0;
			description.text = string.Format(CTranslation.Instance.GetText("Quests." + quest.statName) ?? quest.statName, Utils.GetNumber(end));
			description.transform.localScale = new Vector3(quest.textScale, quest.textScale, 1);
			progressText.text = Utils.GetNumber(Mathf.Min(stat, end)) + " / " + Utils.GetNumber(end);
			progressBar.ClipRect = new Rect(0, 0, end > 0 ? Mathf.Clamp01(stat / (float)end) : 1, 1);
			coins.text = Utils.GetNumberWithSign(reward);
			infoDone.SetActive(done);
			coins.gameObject.SetActive(!done);
			claimButton.gameObject.SetActive(!done && quest.GetAchievedLevel(stat) > claimed);
		}

		// Claims the reached level: its coins, then the next level shows.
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
