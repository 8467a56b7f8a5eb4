/*
 * Singleton front for a NewFunctionPanel. Awake registers the instance, OnDestroy clears it only
 * if it is still this one, and Show, Hide and ClearAll forward to the panel.
 */
using UnityEngine;

// 新功能通知的总开关: 新手引导时藏起来, 引导完再显示, 清数据时全部关掉
public class NewFunctionNoticeController : MonoBehaviour
{
    public static NewFunctionNoticeController Instance;

    public NewFunctionPanel mPanel;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Show()
    {
        mPanel.gameObject.SetActive(true);
    }

    public void Hide()
    {
        mPanel.gameObject.SetActive(false);
    }

    public void ClearAll()
    {
        mPanel.ClearAll();
    }
}
