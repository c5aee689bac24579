/// <summary>
/// A bonus the game server hands: the daily bonus (day counts from 0) or a gift (day -1).
/// </summary>
public class BonusResponse
{
	public RewardType rewardType;
	public int amount;
	public string name;
	public int day;
}
