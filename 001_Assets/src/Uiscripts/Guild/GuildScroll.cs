/*
 * On Start, caches the UIScrollBar on the same object, fixes its bar size to 0.1591, sets
 * Velvovan_IsChange and resets the foreground scale. ReSetBarValue throws if called before Start.
 */
using UnityEngine;

/// <summary>
/// 拖动滚动条，重置滚动条
/// </summary>
public class GuildScroll : MonoBehaviour
{
    private UIScrollBar Scroll;
    void Start()
    {
        //获取这个滚动条的组件
        Scroll = GetComponent<UIScrollBar>();
        Scroll.barSize = 0.1591f;
        Scroll.Velvovan_IsChange = true;
        Scroll.foregroundWidget.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// 重置滚动条的值为0
    /// </summary>
    public void ReSetBarValue()
    {
        Scroll.scrollValue = 0;
    }
}
