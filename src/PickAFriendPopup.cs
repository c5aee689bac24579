/*
 * Fetches the preloaded pick-a-friend popup and starts its animation.
 */
using UnityEngine;

public class PickAFriendPopup : IngamePopup
{
	public static void ShowPopup()
	{
		PickAFriendPopup popup = PrefabLibrary.GetPreloadedPopup( typeof(PickAFriendPopup) ) as PickAFriendPopup;
		popup.StartAnimation();
	}
}
