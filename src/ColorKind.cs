/// <summary>
/// Random (0) stands for any colour: a target of that colour matches every colour, and a piece
/// asked for with it gets one of the level's colours.
/// </summary>
public enum ColorKind
{
	Random,
	Red,
	Green,
	Blue,
	Yellow,
	Purple
}
