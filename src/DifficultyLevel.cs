/// <summary>
/// Holds a single difficulty, Normal, with the value 0.
/// </summary>
public enum DifficultyLevel
{
	Normal
}
