using UnityEngine;
/// <summary>
/// 说明：活动提示 (系统消息里带 &lt;HDTS&gt; 的). 弹出显示内容, 点击内容里的链接交给 XmlDataParse 后关闭
/// </summary>
public class HDTS : MonoBehaviour
{
	public UILabel label;
	public UIMsgReceive mUIMsg;
	public XmlDataParse _Xml;
	public LevelUpHDTSSound _LevelUpHDTSSound;

	public int ID = -1;				//提示的编号 (服务器的 seed, 系统消息为 -1)

	/// <summary>
	/// 显示提示
	/// </summary>
	/// <param name="msg">内容 (NGUI 格式, 链接为 [url=event:...])</param>
	/// <param name="seed">提示的编号, 点链接时一起发回</param>
	public void SetDate(string msg, int seed)
	{
		ID = seed;
		label.text = Global.TipStringFilter(msg);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
		if (_LevelUpHDTSSound != null)
		{
			_LevelUpHDTSSound.PlaySound(10216);
		}
	}

	//点击内容里的链接
	void OnLabelClick()
	{
		string url = label.GetUrlAtPosition(UICamera.lastWorldPosition);
		if (!string.IsNullOrEmpty(url))
		{
			_Xml.ParseLinkText(url, label.text, false, ID);
			Close_Click();
		}
	}

	void Close_Click()
	{
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = (int)UIMessage.HDTSMSG_OUT;
		msg.param = true;
		mUIMsg.uiToui(msg);
	}
}
