using UnityEngine;

/// <summary>
/// 血玉副本面板: 服务器推来的 UPDATE_XUEYUFB (type -1) 打开它并交给 RecieveMessage 显示奖励物品,
/// 结果交给 Reco; 离开 (Close) 时销毁
/// </summary>
public class XueYuFB : HuoDongLiBao
{
	public UIMsgReceive _UIMsgReceive;

	void Awake()
	{
		Init(0);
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
