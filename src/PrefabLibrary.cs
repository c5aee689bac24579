using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popups of the loaded scene, from its PrefabConfig lists. Each popup is made once, under the
/// UI root, and reused until it is destroyed.
/// </summary>
public static class PrefabLibrary {
	internal static Transform root;

	private static List<PrefabConfig> configs = new List<PrefabConfig>();
	private static Dictionary<Type, IngamePopup> preloaded = new Dictionary<Type, IngamePopup>();

	public static void Add(List<PrefabConfig> prefabConfigs) {
		configs.RemoveAll(config => config == null);
		foreach (PrefabConfig config in prefabConfigs) {
			if (!configs.Contains(config)) {
				configs.Add(config);
				root = config.transform;
			}
		}
	}

	public static bool PopupExists(Type type) {
		return FindPrefab(type) != null;
	}

	/// <summary>
	/// The prefab of the type that fits the screen, or the first one.
	/// </summary>
	private static IngamePopup FindPrefab(Type type) {
		IngamePopup found = null;
		foreach (PrefabConfig config in configs) {
			if (config == null) {
				continue;
			}
			foreach (GameObject prefab in config.popups) {
				IngamePopup popup = (IngamePopup)prefab.GetComponent(type);
				if (popup != null && popup.GetType() == type && (found == null || ScreenSizeListener.Fits(popup) && !ScreenSizeListener.Fits(found))) {
					found = popup;
				}
			}
		}
		return found;
	}

	public static IngamePopup GetPreloadedPopup(Type type) {
		return GetPopup(type, false);
	}

	/// <summary>
	/// The prefab itself, or its one live copy under the UI root.
	/// </summary>
	public static IngamePopup GetPopup(Type type, bool prefab) {
		IngamePopup popup = FindPrefab(type);
		if (prefab) {
			return popup;
		}
		IngamePopup instance;
		if (!preloaded.TryGetValue(type, out instance) || instance == null) {
			instance = NGUITools.AddChild(root.gameObject, popup.gameObject).GetComponent(type) as IngamePopup;
			preloaded[type] = instance;
		}
		return instance;
	}
}
