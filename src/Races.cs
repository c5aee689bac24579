using System;

/// <summary>
/// A race is named after its monster; an unknown or empty race has none.
/// </summary>
public static class Races {
	public static MonsterKind RaceMonster(string race) {
		MonsterKind monster;
		return Enum.TryParse(race, out monster) ? monster : MonsterKind.None;
	}
}
