// Stand-in for NGUI's UIDragScrollView, lets the project's code run here.
// Sits on an item of a scrolled list and hands its presses to the scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	public void OnPress(bool pressed)
	{
		if (enabled && scrollView != null) scrollView.Press(pressed);
	}
}
