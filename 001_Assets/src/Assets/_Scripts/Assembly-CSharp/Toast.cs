using UnityEngine;

/// <summary>
/// NPC 对话窗: 图标对话 (IconTalk) 的回应没有自己面板时用它显示. 内容里的链接点击后交给 XmlDataParse,
/// 以说话的 NPC (srcid) 回应
/// </summary>
public class Toast : MonoBehaviour
{
    public UILabel mContent;

    private uint mSrcID;

    /// <summary>
    /// 显示对话
    /// </summary>
    /// <param name="msg">内容 (NGUI 格式, 链接为 [url=event:...])</param>
    /// <param name="srcid">说话的 NPC/图标</param>
    public void setData(string msg, uint srcid)
    {
        mSrcID = srcid;
        mContent.text = Global.TipStringFilter(msg);
    }

    //点击内容里的链接
    void OnContentClick()
    {
        string url = mContent.GetUrlAtPosition(UICamera.lastWorldPosition);
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        XmlDataParse.mInstance.mCurNpcID = mSrcID;
        XmlDataParse.mInstance.ParseLinkText(url, mContent.text);
    }
}
