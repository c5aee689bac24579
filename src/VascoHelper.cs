using Services;

/// <summary>
/// Full-screen ads, through the ads service; none for a no-ads account.
/// </summary>
public static class VascoHelper
{
	public static bool ShowAdsNow()
	{
		return ZenmerexHelper.ShowAdsNow();
	}

	public static void PreloadFullScreenAd()
	{
		Analytics.PreloadFullscreenAd();
	}

	public static void ShowFullscreenAd(float delay)
	{
		ZenmerexHelper.ShowFullscreenAd(delay);
	}

	public static void Check()
	{
		ZenmerexHelper.Check();
	}
}
