// Stand-in for NGUI's UIScrollView: a panel whose content can be dragged.
using UnityEngine;

public class UIScrollView : MonoBehaviour {
}
