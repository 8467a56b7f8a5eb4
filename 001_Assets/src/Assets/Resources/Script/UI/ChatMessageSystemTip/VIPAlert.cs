using UnityEngine;
/// <summary>
/// 说明：会员提示 (VIPALERT). 会员到期等时弹出, 可去开通会员或关闭
/// </summary>
public class VIPAlert : MonoBehaviour
{
	/// <summary>
	/// 打开会员面板
	/// </summary>
	public void BuyVip_Click()
	{
		XmlDataParse.mInstance.ShowBuyVIPPanel(0);
		Close_Click();
	}

	public void Close_Click()
	{
		Global.OpenCloseSound();
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = (int)UIMessage.VIPALERT_OUT;
		msg.param = true;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
}
