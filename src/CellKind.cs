/// <summary>
/// None and Normal are the same plain content (0): nothing to clear, water passes, caged pieces
/// may enter.
/// </summary>
public enum CellKind
{
	None = 0,
	Normal = 0,
	Jelly,
	JellyDouble,
	JellyToy,
	JellyToy2,
	Gold1Jelly,
	Gold2Jelly,
	Gold3Jelly,
	Gold1JellyDouble,
	Gold2JellyDouble,
	Gold3JellyDouble,
	Jelly3,
	Jelly4,
	Chocolate
}
