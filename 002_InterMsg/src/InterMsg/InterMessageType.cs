namespace InterMsg
{
	// 发给 UIMsgReceive.uiToui 的消息号 (与 UIMsgType、GamePanelOut 的编号相同)
	public class InterMessageType
	{
		// 关闭私货面板
		public const int INTER_msgType_CloseSiHuoMessage = 13604;
	}
}
