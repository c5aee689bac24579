// Stand-in for NGUI's UITable: lays its active children out in rows of the given columns, sorted by name.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour {
	public int columns;

	public void Reposition() {
		List<Transform> kids = new List<Transform>();
		foreach (Transform t in transform) {
			if (t.gameObject.activeSelf) {
				kids.Add(t);
			}
		}
		kids.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		float x = 0, y = 0, rowHeight = 0;
		for (int i = 0; i < kids.Count; i++) {
			UIWidget w = kids[i].GetComponent<UIWidget>();
			kids[i].localPosition = new Vector3(x, -y, 0);
			x += w != null ? w.width : 0;
			rowHeight = Mathf.Max(rowHeight, w != null ? w.height : 0);
			if (columns > 0 && (i + 1) % columns == 0) {
				x = 0;
				y += rowHeight;
				rowHeight = 0;
			}
		}
	}
}
