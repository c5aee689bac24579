/*
 * Shows the button only while a rate-game popup exists and opens it on click; static Sync rechecks
 * the latest awakened button's visibility.
 */
using UnityEngine;

public class RateGameButton : MonoBehaviour
{
	private static RateGameButton instance;
	
	void Awake(){
		instance = this;
	}
	
	void OnDestroy(){
		if (instance == this) {
			instance = null;
		}
	}

	void Start ()
	{
		SyncRateButton ();
	}
	
	void SyncRateButton(){
		NGUITools.SetActive (gameObject, RateGamePopup.PopupExists());
	}
	
	void OnClick ()
	{
		RateGamePopup.ShowPopup ();
	}
	
	public static void Sync(){
		if (instance != null) {
			instance.SyncRateButton();
		}
	}
}
