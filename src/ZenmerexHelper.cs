using Services;

/// <summary>
/// Ads and analytics, through the ads and analytics service.
/// </summary>
public static class ZenmerexHelper {
	public static void SendEventHit(string category, string action, string label, int value = -1) {
		Analytics.SendEvent(category, action, label, value);
	}

	public static bool ShowAdsNow() {
		return !Wealth.IsNoAdsAccount();
	}

	public static void ShowFullscreenAd(float delay) {
		Analytics.ShowFullscreenAd(delay);
	}

	/// <summary>
	/// Lets the ads service show what it has due.
	/// </summary>
	public static void Check() {
		Analytics.Check();
	}
}
