// Stand-in for NGUI's UIImageButton: a button that swaps its sprite by state.
using UnityEngine;

public class UIImageButton : MonoBehaviour {
}
