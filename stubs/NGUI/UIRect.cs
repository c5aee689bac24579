// Stand-in for NGUI's UIRect: what panels and widgets share, an alpha that tweens can fade.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public abstract float alpha { get; set; }
}
