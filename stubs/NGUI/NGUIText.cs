// Stand-in for NGUI's NGUIText: reads a colour written as RRGGBB.
using System;
using UnityEngine;

public static class NGUIText {
	public static Color ParseColor(string text, int offset = 0) {
		int v = Convert.ToInt32(text.Substring(offset, 6), 16);
		return new Color((v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
	}
}
