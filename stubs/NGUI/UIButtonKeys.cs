// Stand-in for NGUI's UIButtonKeys: which button the arrow keys select next.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour {
	public bool startsSelected;
	public UIButtonKeys selectOnLeft;
	public UIButtonKeys selectOnRight;
	public UIButtonKeys selectOnUp;
	public UIButtonKeys selectOnDown;
}
