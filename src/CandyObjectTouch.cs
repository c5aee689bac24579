/*
 * Sends a press on a candy either to the game's custom touch handler or to the start of a chain,
 * and sends a release to finishing the chain.
 */
using UnityEngine;

public class CandyObjectTouch : MonoBehaviour
{
	internal CandyObject candy;

	private bool chosen;

	private bool selected;

	private int sx;

	private int sy;

	private void Start()
	{
		candy = GetComponent<CandyObject>();
	}

	internal void OnMouseDown()
	{
		if (!The.gameLogic.IsInputLocked() && !IngamePopup.PopupsShown())
		{
			if (The.gameLogic.CustomTouch != null)
			{
				The.gameLogic.CustomTouch(candy.Cell);
			}
			else
			{
				Chain.Start(candy);
			}
		}
	}

	private void OnMouseUp()
	{
		// Runs even while input is locked; an empty chain then fails CanBurnChain and plays the
		// wrong-click sound.
		Chain.Finish(candy);
	}
}
