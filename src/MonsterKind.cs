/// <summary>
/// Monster kinds, with None as the first and default value.
/// </summary>
public enum MonsterKind
{
	None,
	Goblin,
	Troll
}
