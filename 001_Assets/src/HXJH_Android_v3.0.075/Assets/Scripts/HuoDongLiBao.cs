using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动礼包面板 (QWFW, ZGBQ, ZJJN, ZZHY, QHLB, XueYuFB) 的共同部分: 回来的 UPDATE_XUEYUFB 消息交给
/// RecieveMessage, 记下礼包物品后显示
/// </summary>
public class HuoDongLiBao : SCLBActivity
{
	public new void RecieveMessage(System.Object msg)
	{
		base.RecieveMessage(msg);
		ShowGiftItems(msg);
	}

	//显示收到的礼包物品 (物品名少于格子时不显示)
	void ShowGiftItems(System.Object msg)
	{
		Dictionary<object, object> reco = (Dictionary<object, object>)msg;
		string[] names = ((string)reco["itemname"]).TrimEnd(',').Split(',');
		if (names.Length >= tex.Length)
		{
			ShowItem();
		}
	}
}
