/*
 * Shows the preloaded payment-error popup, warning and returning early when none is registered
 * with the prefab library.
 */
using UnityEngine;

public class PaymentErrorPopup : IngamePopup {

	public static void ShowPopup(){
		if( !PrefabLibrary.PopupExists(typeof(PaymentErrorPopup)) ) {
			Debug.LogWarning("Popup not found: PaymentErrorPopup");
			return;
		}
		PaymentErrorPopup popup = PrefabLibrary.GetPreloadedPopup( typeof(PaymentErrorPopup) ) as PaymentErrorPopup;
		popup.StartAnimation();
	}
	
}
