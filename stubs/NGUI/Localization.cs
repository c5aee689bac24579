// Stand-in for NGUI's Localization: the key table of Resources/Localization.txt, one column a language.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
	static Dictionary<string, string[]> table;
	static string[] languages;
	static int column;

	public static string language {
		get {
			Load();
			return languages[column];
		}
		set {
			Load();
			int index = Array.IndexOf(languages, value);
			if (index < 0) {
				return;
			}
			column = index;
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
				t.SendMessage("OnLocalize", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// A missing key or an empty translation gives the key itself.
	public static string Get(string key) {
		Load();
		string[] row;
		return table.TryGetValue(key, out row) && column < row.Length && row[column] != "" ? row[column] : key;
	}

	static void Load() {
		if (table != null) {
			return;
		}
		table = new Dictionary<string, string[]>();
		// This stub splits the table's cells at tabs, while NGUI reads its Localization table as
		// comma-separated values.
		string[] lines = Resources.Load<TextAsset>("Localization").text.Replace("\r", "").Split('\n');
		languages = lines[0].Split('\t')[1..];
		for (int i = 1; i < lines.Length; i++) {
			string[] cells = lines[i].Replace("\\n", "\n").Split('\t');
			if (cells.Length > 1) {
				table[cells[0]] = cells[1..];
			}
		}
	}
}
