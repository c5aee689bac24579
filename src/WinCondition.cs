/// <summary>
/// What a level asks for. ScoreReached plays to the last move or second; the others end as soon as
/// their targets are met.
/// </summary>
public enum WinCondition
{
	ScoreReached,
	ItemsCollected,
	JellyCleared
}
