/*
 * Fills one bulletin list entry from its BullentinData. Type "22" shows a picture that a coroutine
 * downloads from textureUrl; any other type shows the title text on the background. A click plays
 * the sound and sends ShowDetail_Click with the entry's data to the target given to SetData.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 公告列表的一项 (LoginController.SetGongGaoPrefab): 文字公告 (类型 21) 显示标题, 图片公告 (类型 22)
/// 显示图片 (textureUrl). 点击后让 LoginController 显示这条公告的内容 (ShowDetail_Click)
/// </summary>
public class BullebtinPrefab : MonoBehaviour
{
    public UISprite BG;             //文字公告的底
    public UILabel mTitle;          //文字公告的标题
    public UITexture mTexture;      //图片公告

    private GameObject mTarget;
    private BullentinData mData;

    public void SetData(GameObject target, BullentinData data)
    {
        mTarget = target;
        mData = data;
        // Any Type other than "22", including a missing one, is treated as a text bulletin.
        bool isPicture = data.Type == "22";
        BG.gameObject.SetActive(!isPicture);
        mTexture.gameObject.SetActive(isPicture);
        if (isPicture)
        {
            if (!string.IsNullOrEmpty(data.textureUrl))
            {
                StartCoroutine(LoadTexture(data.textureUrl));
            }
        }
        else
        {
            // Literal [br] marks in the title become line breaks.
            mTitle.text = data.title.Replace("[br]", "\n");
        }
    }

    IEnumerator LoadTexture(string url)
    {
        WWW getData = new WWW(url);
        yield return getData;
        // If the download fails or the bytes don't decode, the texture keeps whatever it showed
        // before.
        if (WWWExt.HasNoError(getData))
        {
            Texture2D tex = Global.byte2texture(getData.bytes);
            if (tex != null)
            {
                mTexture.mainTexture = tex;
            }
        }
    }

    void OnClick()
    {
        Global.OpenCloseSound();
        if (mTarget != null)
        {
            mTarget.SendMessage("ShowDetail_Click", mData);
        }
    }
}
