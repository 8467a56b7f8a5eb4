/*
 * Fills the rebirth panel from an XmlDataParse result: the dialogue text, the RebirthPanel on the
 * same object, and up to mItemTex.Length reward slots parsed from underscore-separated strings.
 * Each reward url is kept in mItemUrls so that SetItemTexture can find its slot, both when called
 * at once and again when a download lands.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 转生使者面板: 显示转生使者的对话 (XmlDataParse 收到的 NPC 对话) 与转生奖励物品.
/// 奖励图标从网上取回后 (标记 15872) SetItemTexture 补上
/// </summary>
public class Zhuanshengshizhe : MonoBehaviour
{
    public const int ICON_TAG = 15872;  //奖励图标载入的标记 (NetLoadData)

    public UILabel mDespLabel;          //对话内容
    public UITexture[] mItemTex;        //奖励物品图标
    public UILabel[] mItemNum;          //奖励物品数量
    public Shader Item_Shader;

    private List<string> mItemUrls = new List<string>();

    /// <summary>
    /// 显示转生使者的对话 (mDialogHtml) 与奖励 (mRewardImgUrlList: "图片_数量_名字")
    /// </summary>
    public void setMessage(XmlDataParse xml)
    {
        if (xml == null)
        {
            return;
        }
        mDespLabel.text = xml.mDialogHtml;
        GetComponent<RebirthPanel>().SetDate();     //转生: 要求与属性点 (同一面板)
        mItemUrls.Clear();
        for (int i = 0; i < xml.mRewardImgUrlList.Count && i < mItemTex.Length; i++)
        {
            // For "i/1.png_5_name", the icon url is "data/i/1.png" and "5" goes to the count
            // label; entries with fewer than three parts are skipped.
            string[] reward = xml.mRewardImgUrlList[i].Split('_');
            if (reward.Length < 3)
            {
                continue;
            }
            mItemUrls.Add("data/" + reward[0]);
            if (i < mItemNum.Length)
            {
                mItemNum[i].text = reward[1];
            }
            SetItemTexture(mItemUrls[mItemUrls.Count - 1]);
        }
    }

    /// <summary>
    /// 奖励图标已从网上取回
    /// </summary>
    public void SetItemTexture(string url)
    {
        int index = mItemUrls.IndexOf(url);
        // Urls this panel did not ask for are ignored, and a null load leaves the slot as it was.
        if (index < 0)
        {
            return;
        }
        byte[] data = Global.netload.LoadData(url, ICON_TAG);
        Texture2D tex = data != null ? Global.byte2texture(data) : null;
        if (tex != null)
        {
            Material mat = new Material(Item_Shader);
            mat.mainTexture = tex;
            mItemTex[index].material = mat;
        }
    }

    void Close_Click()
    {
        Global.OpenCloseSound();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = (int)UIMessage.ZHUANSHENG_PANEL_OPEN;    //UIMsgType.ZHUANSHENG_CLOSE
        // Besides the sound, this message is the button's only effect; nothing here hides the
        // panel.
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
