using UnityEngine;
/// <summary>
/// 说明：会员提示 (VIPALERT). 会员到期等时弹出, 关闭时发 VIPALERT_OUT
/// </summary>
public class VIPAlert : MonoBehaviour
{
	public void Close_Click()
	{
		Global.OpenCloseSound();
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = (int)UIMessage.VIPALERT_OUT;
		msg.param = true;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
}
