/*
 * Shows the lost-life popup with the level's lost-target text and sets LoseLevelPopup as its
 * onClose. It closes itself after 2000 ms, or after 800 ms for a bot. Without that prefab,
 * LoseLevelPopup shows at once.
 */
using System;

/// <summary>
/// Says a life is lost and why, closes itself, then LoseLevelPopup follows.
/// </summary>
public class LiveLostPopup : IngamePopup
{
	public UILabel text;

	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(LiveLostPopup));
	}

	public static void ShowPopup(LostCondition lostCondition, Action onClose = null)
	{
		Action showLosePopup = () => LoseLevelPopup.ShowPopup(lostCondition, onClose);
		if (!PopupExists())
		{
			showLosePopup();
			return;
		}
		LiveLostPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(LiveLostPopup)) as LiveLostPopup;
		popup.text.text = The.level.GetLostTargetText(lostCondition);
		popup.onClose = showLosePopup;
		popup.StartAnimation();
		UIUtils.SetTimeout(popup.Close, GlobalSetup.bot ? 800 : 2000, "LiveLostPopupAutoClose");
	}
}
