/*
 * Once at start, fixes the bar size and resets the foreground widget's scale.
 */
using UnityEngine;

public class SevenDayScroll : MonoBehaviour
{
	public UIScrollBar Scroll;
	
	void Start()
	{
		Scroll.barSize = 0.1414f;
		Scroll.Velvovan_IsChange = true;
		Scroll.foregroundWidget.transform.localScale = Vector3.one;
	}
}
