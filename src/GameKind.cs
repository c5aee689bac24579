/// <summary>
/// Game kind, parsed by name from the gameKind setting; non-NORMAL kinds clear boosters.
/// </summary>
public enum GameKind
{
	NORMAL,
	TUTORIAL,
	XMAS2015
}
