/*
 * Shows the preloaded not-enough-gold popup with an optional close callback, and only logs when no
 * such popup is registered.
 */
using UnityEngine;

public class NotEnoughGoldPopup : IngamePopup {
	
	public static bool PopupExists(){
		return PrefabLibrary.PopupExists( typeof(NotEnoughGoldPopup) );
	}
	
	public static void ShowPopup(System.Action onClose=null){
		if( PopupExists() ){
			NotEnoughGoldPopup popup = PrefabLibrary.GetPreloadedPopup( typeof(NotEnoughGoldPopup) ) as NotEnoughGoldPopup;
			// Replaces any callback left from an earlier showing.
			popup.onClose = onClose;
			popup.StartAnimation();
		}
		else{
			Debug.Log("NotEnoughGoldPopup not found!");
		}
	}
}
