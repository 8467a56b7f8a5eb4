using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 血玉副本面板: 服务器推来的 UPDATE_XUEYUFB (type -1) 打开它并交给 RecieveMessage 显示奖励物品,
/// 结果交给 Reco; 离开 (Close) 时销毁
/// </summary>
public class XueYuFB : SCLBActivity
{
	public UIMsgReceive _UIMsgReceive;

	void Awake()
	{
		Init(0);
	}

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

	/// <summary>
	/// 关闭面板 (断线, 回登录时)
	/// </summary>
	public void Close()
	{
		if (_UIMsgReceive != null && _UIMsgReceive.xueyufbPanel == gameObject)
		{
			_UIMsgReceive.xueyufbPanel = null;
		}
		Destroy(gameObject);
	}
}
