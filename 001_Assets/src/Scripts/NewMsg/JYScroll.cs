/*
 * Sets up the attached UIScrollBar on start with a one-eighth bar size, Velvovan_IsChange on and
 * the foreground at unit scale.
 */
using UnityEngine;

public class JYScroll:MonoBehaviour
{
	private UIScrollBar Scroll;
	void Start ()
	{
		Scroll = GetComponent<UIScrollBar>();
		Scroll.barSize = 0.125f;
		Scroll.Velvovan_IsChange = true;
		Scroll.foregroundWidget.transform.localScale = Vector3.one;
	}
}
