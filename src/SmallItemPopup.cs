/*
 * Shows a small popup with an item sprite and a caption. Without the prefab it falls back to a
 * plain ConfirmPopup with the caption, and still passes onClose.
 */
using UnityEngine;
using System;

public class SmallItemPopup : IngamePopup
{
	public UILabel PopupName;
	public UISprite PopupItem;
	
	public void SetItem(string spriteName, string text)
	{
		PopupItem.spriteName = spriteName;
		PopupName.text = text;
	}
	
	public static void ShowPopup(string spriteName, string text, Action onClose = null)
	{
		if (PrefabLibrary.PopupExists(typeof(SmallItemPopup)))
		{
			SmallItemPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(SmallItemPopup)) as SmallItemPopup;
			popup.SetItem(spriteName, text);
			popup.onClose = onClose;
			
			popup.StartAnimation();
		}
		else
		{
			Debug.LogError("SmallItemPopup not found! Showing simple popup!");
			ConfirmPopup.ShowPopup(text, onClose);
		}
	}
}
