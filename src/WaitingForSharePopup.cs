/*
 * Opens and closes a share-waiting popup cached in a static field, and closes any open
 * blocked-popup notice on both paths.
 */
using UnityEngine;

public class WaitingForSharePopup : IngamePopup {
	
	/// <summary>
	/// Filled on the first ShowPopup, so later calls reuse the same instance.
	/// </summary>
	public static WaitingForSharePopup popup;

	public static void ShowPopup(System.Action onClose=null){
		if(popup==null){
			popup = PrefabLibrary.GetPreloadedPopup( typeof(WaitingForSharePopup) ) as WaitingForSharePopup;
		}
		Debug.Log("OpenShareInfoPopup popup");
		if(PopupBlockedPopup.popupBlockedPopup!=null){
			PopupBlockedPopup.popupBlockedPopup.Close();
		}
		popup.onClose = onClose;
		popup.StartAnimation();
	}
	public static void CloseShareInfoPopup(){
		if(popup!=null) {
			popup.Close();
		}
		if(PopupBlockedPopup.popupBlockedPopup!=null){
			PopupBlockedPopup.popupBlockedPopup.Close();
		}
	}
	
}
