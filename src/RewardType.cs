/// <summary>
/// What a reward gives: gold, rubies or an item.
/// </summary>
public enum RewardType
{
	GOLD,
	RUBIES,
	ITEM
}
