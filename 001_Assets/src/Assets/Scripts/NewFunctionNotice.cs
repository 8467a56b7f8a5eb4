/*
 * Shows one new-function notice's text; Close hides it, asks the owning NewFunctionPanel to drop
 * it, then destroys it. Init must run first.
 */
using UnityEngine;

// 一条新功能开启通知: 文字里的链接由 LabelClick 处理 (点了就关掉这条)
public class NewFunctionNotice : MonoBehaviour
{
    public UILabel mLabel;

    NewFunctionPanel mPanel;

    public void Init(string text, NewFunctionPanel panel)
    {
        mPanel = panel;
        mLabel.text = text;
    }

    /// <summary>
    /// 关掉这条通知
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        if (mPanel != null)
            mPanel.RemoveNotice(this);
        Destroy(gameObject);
    }
}
