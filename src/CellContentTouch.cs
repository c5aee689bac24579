/*
 * Forwards mouse presses and releases on a cell's content to the candy in that cell through
 * SendMessage, so touching content acts like touching the candy.
 */
using UnityEngine;

public class CellContentTouch : MonoBehaviour
{
	private CellContent cellContent;

	private bool chosen;

	private bool selected;

	private int sx;

	private int sy;

	private Vector3 originPosition;

	private void Start()
	{
		cellContent = GetComponent<CellContent>();
	}

	internal void OnMouseDown()
	{
		// When a custom touch handler exists, the press goes to the candy only if the handler
		// returns true.
		if (!The.gameLogic.IsInputLocked() && !IngamePopup.PopupsShown() && (The.gameLogic.CustomTouch == null || The.gameLogic.CustomTouch(cellContent.cell)) && cellContent.cell.candy != null)
		{
			cellContent.cell.candy.SendMessage("OnMouseDown");
		}
	}

	internal void OnMouseUp()
	{
		if (cellContent.cell.candy != null)
		{
			cellContent.cell.candy.SendMessage("OnMouseUp");
		}
	}
}
