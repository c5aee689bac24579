/// <summary>
/// Boosters: Hammer hits the tapped cell, Bomb the tapped cell and its eight neighbours.
/// </summary>
public enum SpellKind
{
	None,
	Hammer,
	Bomb
}
