using UnityEngine;

/// <summary>
/// The layer of a cell under its piece. A press on it goes on to the piece.
/// </summary>
public class CellContent : MonoBehaviour
{
	internal Cell cell;

	protected CellKind kind;

	public void ManualStart(Cell cell, CellKind kind)
	{
		this.cell = cell;
		this.kind = kind;
		gameObject.AddComponent<CellContentTouch>();
	}

	public CellKind GetCellKind()
	{
		return kind;
	}

	/// <summary>
	/// Takes off one layer; plain content has none.
	/// </summary>
	public virtual void ClearContent()
	{
	}

	/// <summary>
	/// Hit directly, by a booster.
	/// </summary>
	public void Kill()
	{
		ClearContent();
	}

	public void OnNeighbourKilled()
	{
	}

	public bool CanMove()
	{
		return true;
	}

	/// <summary>
	/// A layer still to clear makes the piece on it worth burning.
	/// </summary>
	public virtual int GetEstimatedScore()
	{
		return kind == CellKind.None ? 0 : 10;
	}

	public int GetNeighbourEstimatedScore()
	{
		return 0;
	}
}
