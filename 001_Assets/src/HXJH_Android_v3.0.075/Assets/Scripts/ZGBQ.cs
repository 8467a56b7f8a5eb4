/// <summary>
/// 助广包裹: 活动礼包面板 (SCLBActivity 的窗口 126). 打开时向服务器要礼包数据 (IconTalk "zgbq"),
/// 回来的 UPDATE_XUEYUFB 消息交给 RecieveMessage 显示礼包物品, 领取结果交给 Reco
/// </summary>
public class ZGBQ : HuoDongLiBao
{
	public int mFromID;		//从哪里打开 (关闭时据此返回)

	void Awake()
	{
		Init(126);
	}
}
