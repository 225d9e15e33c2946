// Stand-in for the Supersonic SDK: SupersonicPlacement (the placement and reward of a watched video).
public class SupersonicPlacement
{
	public SupersonicPlacement(string placementName, string rewardName, int rewardAmount)
	{
		this.placementName = placementName;
		this.rewardName = rewardName;
		this.rewardAmount = rewardAmount;
	}

	public string placementName { get; private set; }
	public string rewardName { get; private set; }
	public int rewardAmount { get; private set; }

	public string getPlacementName() { return placementName; }
	public string getRewardName() { return rewardName; }
	public int getRewardAmount() { return rewardAmount; }

	public override string ToString()
	{
		return placementName + " : " + rewardName + " : " + rewardAmount;
	}
}
