using System.Collections.Generic;

/// <summary>
/// The water of a level. Its source cells are flooded from the start; Flow spreads the flood to
/// every cell reachable from a flooded one through cells that let water pass, and a piece in a
/// newly flooded cell hears of it. Water never recedes.
/// </summary>
public class WaterFlow
{
	private Cell[,] cells;

	private bool[,] flooded;

	public WaterFlow(Cell[,] cells)
	{
		this.cells = cells;
		flooded = new bool[cells.GetLength(0), cells.GetLength(1)];
		foreach (Cell cell in cells)
		{
			if (cell.cellConfig.water)
			{
				Flood(cell);
			}
		}
	}

	public bool IsFlooded(int column, int row)
	{
		return flooded[column, row];
	}

	public void Flow()
	{
		List<Cell> front = new List<Cell>();
		foreach (Cell cell in cells)
		{
			if (flooded[cell.column, cell.row])
			{
				front.Add(cell);
			}
		}
		while (front.Count > 0)
		{
			Cell cell = front[front.Count - 1];
			front.RemoveAt(front.Count - 1);
			foreach (GameLogic.XY xy in GameLogic.Neighbours4)
			{
				Cell next = The.gameLogic.GetCell(cell.column + xy.x, cell.row + xy.y);
				if (next != null && !flooded[next.column, next.row] && next.CanPassWater())
				{
					Flood(next);
					front.Add(next);
				}
			}
		}
	}

	private void Flood(Cell cell)
	{
		flooded[cell.column, cell.row] = true;
		The.gameLogic.AddChild(GamePrefabs.instance.water, cell.localPosition);
		if (cell.candy != null)
		{
			cell.candy.OnWaterFlood();
		}
	}
}
