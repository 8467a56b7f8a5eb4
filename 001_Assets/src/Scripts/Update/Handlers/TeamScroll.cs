/*
 * Sets up the team list scrollbar in Start with a fixed bar size, Velvovan_IsChange turned on and
 * the foreground scale reset to one.
 */
using UnityEngine;

public class TeamScroll : MonoBehaviour
{
    UIScrollBar Scroll;
    // Use this for initialization
    void Start()
    {
        Scroll = GetComponent<UIScrollBar>();
        Scroll.barSize = 0.16355f;
        Scroll.Velvovan_IsChange = true;
        Scroll.foregroundWidget.transform.localScale = Vector3.one;
    }
}
