/*
 * Holds the player's current chain between press and release. Start computes the connected group
 * from the pressed candy and marks it selected. Finish checks the group against the released
 * candy, activates every member if the group qualifies, and then clears it. selected mirrors chain
 * so old highlights can be switched off.
 */
using System.Collections.Generic;

public static class Chain
{
	internal static List<CandyObject> selected = new List<CandyObject>();

	internal static List<CandyObject> chain = new List<CandyObject>();

	public static void Start(CandyObject candy)
	{
		// A new chain starts only when none is active, the game is running, and the pressed candy
		// sits in a visible cell and can be activated.
		if (The.gameLogic.IsGamePlaying() && !The.gameLogic.IsGameEnded() && chain.Count == 0 && !(candy == null) && candy.Cell != null && candy.Cell.IsVisible() && candy.CanBeActivated())
		{
			The.gameLogic.CancelHint();
			chain = CalculateComponent(candy);
			UpdateSelection();
		}
	}

	public static List<CandyObject> CalculateComponent(CandyObject candy)
	{
		List<CandyObject> component = new List<CandyObject>();
		List<CandyObject> processed = new List<CandyObject>();
		// A candy that can activate alone forms a chain of one; otherwise a flood fill gathers the
		// connected candies.
		if (candy.CanBeActivatedOne())
		{
			component.Add(candy);
		}
		else
		{
			CalculateComponentRecursively(candy, candy, processed, component);
		}
		return component;
	}

	private static void CalculateComponentRecursively(CandyObject origin, CandyObject candy, List<CandyObject> processed, List<CandyObject> component)
	{
		if (candy == null || processed.Contains(candy) || !candy.Cell.IsVisible())
		{
			return;
		}
		// A candy is marked processed before the CanBeActivated(origin) test, so a rejected candy
		// is never tested again and never extends the group.
		processed.Add(candy);
		if (!candy.CanBeActivated(origin))
		{
			return;
		}
		component.Add(candy);
		// For a multi-cell candy, the four neighbours of each covered cell are explored; a 2×2
		// quad checks 16 neighbour positions.
		for (int i = 0; i < candy.width; i++)
		{
			for (int j = 0; j < candy.height; j++)
			{
				foreach (GameLogic.XY xy in GameLogic.Neighbours4)
				{
					Cell cell = The.gameLogic.GetCell(candy.Cell.column + i, candy.Cell.row + j);
					CandyObject neighbour = cell.GetNeighbour(xy.x, xy.y);
					CalculateComponentRecursively(origin, neighbour, processed, component);
				}
			}
		}
	}

	public static void Finish(CandyObject candy)
	{
		CheckAndBurn(candy);
		UpdateSelection();
		The.gameLogic.ResetHintTimer();
	}

	public static void CheckAndBurn(CandyObject current)
	{
		bool canBurn = CanBurnChain(chain, current, out var x2count);
		if (canBurn)
		{
			int count = chain.Count;
			// Each member gets the chain length and its 1-based position. The chain is cleared
			// whether or not it burned.
			for (int i = 0; i < chain.Count; i++)
			{
				chain[i].Activate(count, BurnKind.Direct, i + 1, x2count);
			}
			The.gameLogic.MakeMove();
		}
		else
		{
			SoundUtils.PlaySound(SoundFxManager.instance.wrongClick, 1f);
		}
		chain.Clear();
	}

	public static bool CanBurnChain(List<CandyObject> chain, CandyObject current, out int x2count)
	{
		bool containsCurrent = false;
		bool hasQuad = false;
		x2count = 0;
		foreach (CandyObject item in chain)
		{
			containsCurrent = containsCurrent || item == current;
			hasQuad = hasQuad || item.GetKind() == ItemKind.Quad;
		}
		if (containsCurrent)
		{
			// The release must land on a chain member. The chain then burns if it holds a quad,
			// has at least three candies, or is a single candy that activates alone; x2count stays
			// 0.
			return hasQuad || chain.Count >= 3 || (chain.Count == 1 && chain[0].CanBeActivatedOne());
		}
		return false;
	}

	public static bool IsEmpty()
	{
		return chain.Count == 0;
	}

	private static void UpdateSelection()
	{
		foreach (CandyObject item in selected)
		{
			item.Selected = false;
		}
		selected = new List<CandyObject>(chain);
		foreach (CandyObject item in selected)
		{
			item.Selected = true;
		}
	}
}
