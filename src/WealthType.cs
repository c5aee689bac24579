/// <summary>
/// Wealth reads RUBIES and GOLD from their save fields, any other value from stars.
/// </summary>
public enum WealthType
{
	RUBIES,
	GOLD,
	STARS
}
