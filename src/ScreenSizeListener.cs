/*
 * Base for components that recompute layout when the screen changes: subclasses implement
 * OnResize, which runs on Awake, Start, OnEnable, on each UICamera resize event and through
 * CallResize. Static helpers give the aspect ratio and check whether a popup fits.
 */
using UnityEngine;

public abstract class ScreenSizeListener : MonoBehaviour {
	internal void Awake(){
		UICamera.onScreenResize += OnResize;
		OnResize();
	}
	
	void OnDestroy() {
		UICamera.onScreenResize -= OnResize;
	}
	
	public void CallResize(){
		OnResize();		
	}
	
	void Start () {
		OnResize();
	}

	void OnEnable () {
		OnResize();
	}
	
	protected abstract void OnResize();
	
	public static float GetScreenKoef() {
		// Zero height falls back to 16:9; for example, 1920x1080 gives about 1.78.
		return Screen.height == 0 ? 16f / 9f : (1f * Screen.width) / Screen.height;
	}

	public static bool IsWide() {
		return GetScreenKoef() >= 1f;
	}

	public static bool Fits(IngamePopup ingamePopup) {
		var width = GuiBase.GetUIRootWidth();
		var isWide = IsWide();
		var wideScreenMatch = ingamePopup.wideScreen == isWide;
		var minWidthFits = width >= ingamePopup.minWideScreenWidth;
		var minWidthMatters = ingamePopup.minWideScreenWidth > 0;
		var minWidthWorks = minWidthMatters && minWidthFits;
		// A positive minimum width that fits accepts the popup even when its wideScreen flag does
		// not match.
		var fits = (wideScreenMatch && minWidthFits) || minWidthWorks;
		return fits;
	}

}
