/*
 * Settings are read once, when the class is first used, and every lookup goes through that
 * dictionary; a key missing from the file makes Get throw, and GetInt and GetBool throw when the
 * value does not parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Game settings from Resources/Settings.txt, one "key = value" a line.
/// </summary>
public static class GlobalSetup {
	/// <summary>
	/// Declared before the flags below, because static initializers run in text order and each flag
	/// reads from this dictionary.
	/// </summary>
	private static Dictionary<string, string> settings = Read();

	public static bool alphaAnimationsPopups = GetBool("alphaAnimationsPopups");
	public static bool bot = GetBool("bot");
	public static bool cheats = GetBool("cheats");
	public static bool fakeFriends = GetBool("fakeFriends");

	private static Dictionary<string, string> Read() {
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string line in Resources.Load<TextAsset>("Settings").text.Split('\n')) {
			int separator = line.IndexOf('=');
			// A line with no '=', or one starting with it, is skipped; the value keeps any later
			// '=' signs, Trim drops the '\r' of CRLF line ends, and a repeated key keeps its last
			// value.
			if (separator > 0) {
				values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}
		}
		return values;
	}

	public static string Get(string key) {
		return settings[key];
	}

	public static int GetInt(string key) {
		return int.Parse(Get(key), CultureInfo.InvariantCulture);
	}

	public static bool GetBool(string key) {
		return bool.Parse(Get(key));
	}

	public static bool IsVipEnabled() {
		return GetBool("vipEnabled");
	}

	/// <summary>
	/// Whether buying this pack also removes the ads (the packs listed in noAdsPacks).
	/// </summary>
	public static bool ShowNoAds(PurchaseKind kind) {
		return Array.IndexOf(Get("noAdsPacks").Split(' '), kind.ToString()) >= 0;
	}

	public static bool ShowPremiumAndAdsPopup() {
		return GetBool("showPremiumAndAdsPopup");
	}

	public static bool SpawnBigTextOnStar() {
		return GetBool("spawnBigTextOnStar");
	}
}
