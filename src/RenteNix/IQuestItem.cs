using RenteNix;

namespace Fortune
{
	// A row of the quests menu.
	public interface IQuestItem
	{
		// Shows quest number index of its kind; returns the name the row's object takes.
		string Init(QuestsMenuWindow qw, int index);

		void ClaimReward();
	}
}
