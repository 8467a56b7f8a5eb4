/*
 * On start, sets up the UIScrollBar on the same object: bar size 0.1667, Velvovan_IsChange on, and
 * the foreground reset to unit scale.
 */
using UnityEngine;

public class EveryDayScroll : MonoBehaviour {


    private UIScrollBar Scroll;

	// Use this for initialization
	void Start () {
        Scroll = GetComponent<UIScrollBar>();
		Scroll.barSize = 0.1667f;
		Scroll.Velvovan_IsChange = true;
		Scroll.foregroundWidget.transform.localScale = Vector3.one;
	}
}
