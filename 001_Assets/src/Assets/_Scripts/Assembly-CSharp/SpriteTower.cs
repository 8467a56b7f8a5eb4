/*
 * Shows an NPC's text with HTML font tags turned into NGUI colour markup, and remembers the NPC id
 * so a clicked link is parsed on that NPC's behalf.
 */
using UnityEngine;

/// <summary>
/// 结灵塔面板: 显示结灵塔 NPC 的内容 (各层与进入的链接). 链接点击后交给 XmlDataParse, 以该 NPC (srcid) 回应
/// </summary>
public class SpriteTower : MonoBehaviour
{
    public UILabel mContent;

    private uint mSrcID;

    public void ShowSpriteTower(uint srcid, string msg)
    {
        mSrcID = srcid;
        if (!string.IsNullOrEmpty(msg))
        {
            msg = msg.Replace("<br>", "\n");
            msg = msg.Replace("<font color='#", "[");
            // Applied in order, "<font color='#ff0000'>x</font>" becomes "[ff0000]x[-]".
            msg = msg.Replace("'>", "]");
            msg = msg.Replace("</font>", "[-]");
        }
        mContent.text = msg;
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
