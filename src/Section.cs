/// <summary>
/// The part of the level shown on the board; one section covers the whole level.
/// </summary>
public class Section
{
	internal int numberOfColumns;
}
