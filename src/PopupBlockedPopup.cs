using System;

/// <summary>
/// Tells that a share window was blocked; its button shares again from the player's click.
/// </summary>
public class PopupBlockedPopup : IngamePopup
{
	public static PopupBlockedPopup popupBlockedPopup;
	private Action share;

	public static void ShowPopup(Action share)
	{
		popupBlockedPopup = PrefabLibrary.GetPreloadedPopup(typeof(PopupBlockedPopup)) as PopupBlockedPopup;
		popupBlockedPopup.share = share;
		popupBlockedPopup.StartAnimation();
	}

	public void ShareAgain()
	{
		share();
	}
}
