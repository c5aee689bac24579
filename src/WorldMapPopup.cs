/*
 * Shows the world map for a campaign. If no WorldMapPopup prefab exists, it loads the world map
 * scene instead. Otherwise it initializes the preloaded popup before setting the campaign and
 * animating.
 */
using UnityEngine;
using System;

public class WorldMapPopup : IngamePopup {
	public WorldMapSimpleScript worldMapSimple;

	public static bool PopupExists() {
		return PrefabLibrary.PopupExists(typeof(WorldMapPopup));
	}
	
	/// <summary>
	/// With no campaign given, it uses the highest unlocked one.
	/// </summary>
	public static void ShowPopup(Action onClose=null) {
		Campaign campaign = ProgressLogic.GetMaxUnlockedCampaign();
		ShowPopup(campaign, onClose);
	}
	
	public static void ShowPopup(Campaign campaign, Action onClose=null) {
		if (!PopupExists()) {
			Debug.LogWarning("Showing WorldMap for campaign: " + campaign + ".");
			ScenesLogic.LoadWorldMapScene(campaign);
		} else {
			WorldMapPopup popup = (WorldMapPopup) PrefabLibrary.GetPreloadedPopup(typeof (WorldMapPopup));
			popup.onClose = onClose;
			popup.Init();
			popup.SetCampaign(campaign);
			popup.StartAnimation();
		}
	}
	
	private void SetCampaign(Campaign campaign) {
		worldMapSimple.SetCampaign(campaign);
	}
	
	private void Init() {
		worldMapSimple.Init();
	}
}
