using UnityEngine;

/// <summary>
/// Area button with a count label and a highlight object.
/// </summary>
public class ServerButton : MonoBehaviour {

    /// <summary>
    /// 文本
    /// </summary>
    public UILabel mNameLab;

    /// <summary>
    /// 地区对应服务器数量
    /// </summary>
    public UILabel mNumLab;

    /// <summary>
    /// 按钮背景
    /// </summary>
    public UISprite mBgSprite;

    /// <summary>
    /// 是否选中
    /// </summary>
    public bool mSelected = false;

    /// <summary>
    /// 地区编号
    /// </summary>
    public string mAreaId = string.Empty;

    /// <summary>
    /// 对应的服务器名字
    /// </summary>
    public string mName = string.Empty;

    /// <summary>
    /// 对应的服务器数量
    /// </summary>
    public string mNum = string.Empty;

    /// <summary>
    /// 被选中按钮
    /// </summary>
    public GameObject XuanZhong;

    public void SetData(string button_name, string num)
    {
        mNameLab.text = button_name;
        // A null, empty or "0" count shows nothing; otherwise it is wrapped, e.g. "3" becomes
        // "(3)".
        if (string.IsNullOrEmpty(num) || num == "0")
        {
            mNumLab.text = string.Empty;
        }
        else
        {
            mNumLab.text = "(" + num + ")";
        }
    }

    /// <summary>
    /// Select and UnSelect keep mSelected in step with the XuanZhong highlight.
    /// </summary>
    public void Select()
    {
        mSelected = true;
        XuanZhong.SetActive(true);
    }

    public void UnSelect()
    {
        mSelected = false;
        XuanZhong.SetActive(false);
    }
}
