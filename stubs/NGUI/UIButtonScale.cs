// Stand-in for NGUI's UIButtonScale: scales a button on hover and press.
using UnityEngine;

public class UIButtonScale : MonoBehaviour {
}
