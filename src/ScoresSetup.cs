using UnityEngine;

public static class ScoresSetup
{
	/// <summary>
	/// The kind's base score. In a direct burn each piece past the third of the chain adds half the
	/// base to every piece, and a piece's own place past the third adds 5. Each x2 doubles the
	/// result. E.g. a chain of 5 normal candies scores 20, 20, 20, 25 and 30.
	/// </summary>
	public static int GetScore(ItemKind kind, BurnKind burnKind, int pathLength, int index, int x2count)
	{
		int score = GetBaseScore(kind);
		if (burnKind == BurnKind.Direct)
		{
			score += score * Mathf.Max(0, pathLength - 3) / 2 + 5 * Mathf.Max(0, index - 3);
		}
		return score << x2count;
	}

	private static int GetBaseScore(ItemKind kind)
	{
		switch (kind)
		{
		case ItemKind.Quad:
		case ItemKind.Creme:
			return 40;
		case ItemKind.CremeDouble:
		case ItemKind.Gold1Creme:
			return 60;
		case ItemKind.Gold1CremeDouble:
		case ItemKind.Gold2Creme:
			return 80;
		case ItemKind.Gold2CremeDouble:
		case ItemKind.Gold3Creme:
			return 100;
		case ItemKind.Gold3CremeDouble:
		case ItemKind.Toy:
		case ItemKind.Harvest:
		case ItemKind.Key:
			return 200;
		case ItemKind.Diamond:
			return 500;
		default:
			return 10;
		}
	}
}
