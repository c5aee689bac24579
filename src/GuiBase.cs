using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GuiBase {
	public static BuyScreenNew paymentWindow;
	public static Action onLanguageChange;

	private static float resizeKoef;
	private static Queue<Action> popupQueue = new Queue<Action>();

	/// <summary>
	/// Screen pixels per UI pixel of the scene's UI root, which fits its manual size into the screen.
	/// </summary>
	public static void UpdateResizeKoef() {
		UIRoot root = NGUITools.FindInParents<UIRoot>(PrefabLibrary.root);
		resizeKoef = Mathf.Min((float)Screen.width / root.manualWidth, (float)Screen.height / root.manualHeight);
	}

	private static float GetResizeKoef() {
		if (resizeKoef == 0) {
			UpdateResizeKoef();
		}
		return resizeKoef;
	}

	public static float GetUIRootWidth() {
		return Screen.width / GetResizeKoef();
	}

	public static float GetUIRootHeight() {
		return Screen.height / GetResizeKoef();
	}

	/// <summary>
	/// Shows the popup at once when none is shown, else when the shown ones have closed.
	/// </summary>
	public static void AddPopupQueue(Action showPopup) {
		popupQueue.Enqueue(showPopup);
		ShowNextPopup();
	}

	/// <summary>
	/// A closing popup calls this before it is deactivated and destroyed, so the next popup waits a
	/// frame and opens on a live copy.
	/// </summary>
	public static void RunPopupQueue() {
		if (popupQueue.Count > 0) {
			PrefabLibrary.root.GetComponent<PrefabConfig>().StartCoroutine(ShowNextPopupNextFrame());
		}
	}

	private static IEnumerator ShowNextPopupNextFrame() {
		yield return null;
		ShowNextPopup();
	}

	private static void ShowNextPopup() {
		if (popupQueue.Count > 0 && IngamePopup.GetVisiblePopupCount() == 0) {
			popupQueue.Dequeue()();
		}
	}

	/// <summary>
	/// A big text rises over the screen and fades out.
	/// </summary>
	public static void SpawnBigText(string text) {
		GameObject bigText = NGUITools.AddChild(PrefabLibrary.root.gameObject, GuiSettings.Get().bigText);
		bigText.GetComponent<UILabel>().text = text;
		TweenPosition.Begin(bigText, 1f, new Vector3(0, 100, 0));
		EventDelegate.Set(TweenAlpha.Begin(bigText, 1f, 0).onFinished, delegate {
			NGUITools.Destroy(bigText);
		});
	}

	/// <summary>
	/// Shown popups that show this resource refresh it (their UpdateResources).
	/// </summary>
	public static void UpdateResourceListeners(ResourceType resourceType, string reason) {
		Debug.Log("UpdateResourceListeners " + resourceType + ": " + reason);
		foreach (IngamePopup popup in IngamePopup.popups.ToArray()) {
			popup.gameObject.SendMessage("UpdateResources", SendMessageOptions.DontRequireReceiver);
		}
	}
}
