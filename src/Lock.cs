/*
 * A fixed item that shows how many candies of its colour are still to be killed and dies once that
 * count reaches zero.
 */
using UnityEngine;

public class Lock : CandyObject
{
	public TextMesh text;

	private int lives;

	private ColorKind color;

	/// <summary>
	/// Lives 10 with 7 of its colour killed gives 3; the value never drops below 0.
	/// </summary>
	private int Left => Mathf.Max(0, lives - The.gameLogic.GetKilledCandies(GetColor()));

	public void ManualStart(Cell cell, ColorKind color, int lives)
	{
		ManualStart(cell);
		this.lives = lives;
		this.color = color;
		SetText();
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Lock;
	}

	public override ColorKind GetColor()
	{
		return color;
	}

	public override bool CanMoveInternal()
	{
		return false;
	}

	private void SetText()
	{
		text.text = Left.ToString();
	}

	public override void OnSomeCandyKilled()
	{
		if (Left <= 0)
		{
			Kill(false);
		}
		else
		{
			SetText();
		}
	}
}
