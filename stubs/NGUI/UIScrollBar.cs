// Stand-in for NGUI's UIScrollBar, lets the project's code run here.
// value is the scroll position (0..1), barSize the visible part of the content (0..1).
// Velvovan_IsChange is the project's own flag (its NGUI was modified): the scripts set it when
// they size the bar themselves.
using UnityEngine;

public class UIScrollBar : UISlider
{
	public bool Velvovan_IsChange;

	float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}

	// the NGUI 2 name of value
	public float scrollValue
	{
		get { return value; }
		set { this.value = value; }
	}
}
