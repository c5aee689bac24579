// Stand-in for NGUI's UIScrollBar: a slider whose thumb covers barSize of the track.
public class UIScrollBar : UISlider {
	public float barSize = 1f;
}
