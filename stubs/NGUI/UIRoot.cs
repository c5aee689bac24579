// Stand-in for NGUI's UIRoot: the top of the interface and how it scales to the screen.
using UnityEngine;

public class UIRoot : MonoBehaviour {
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}
