// Stands in for the ads and analytics service: shows nothing, records every call it is asked.
using System.Collections.Generic;

namespace Services
{
	public static class Analytics
	{
		public static readonly List<string> Calls = new List<string>();

		public static void SendEvent(string category, string action, string label, int value)
		{
			Calls.Add("Event " + category + " " + action + " " + label + " " + value);
		}

		public static void PreloadFullscreenAd()
		{
			Calls.Add("PreloadFullscreenAd");
		}

		public static void ShowFullscreenAd(float delay)
		{
			Calls.Add("FullscreenAd " + delay);
		}

		public static void Check()
		{
			Calls.Add("Check");
		}
	}
}
