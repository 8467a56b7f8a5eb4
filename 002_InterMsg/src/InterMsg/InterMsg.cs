namespace InterMsg
{
	// 面板编号, 与 UIMsgReceive 的面板常量同一编号空间
	public class InterMsg
	{
		public const int UI_ACTIVITYTIPS = 26;		// UIMsgReceive.ACTIPS
		public const int UI_ACTIVATETIPS = 27;		// UIMsgReceive.AVATIPS
		public const int UI_CHANGITEMTIPS = 28;		// UIMsgReceive.CITIPS
		public const int UI_EQUIPTIPS = 29;			// UIMsgReceive.EQTIPS
		public const int UI_TASKTIPS = 30;			// UIMsgReceive.TSTIPS
		public const int UI_RCHDTIPS = 53;			// UIMsgReceive.RCHDTIPS
		public const int UI_HDTSTIPS = 63;			// UIMsgReceive.HDTSMSG
		public const int UI_VIPALERT = 75;			// UIMsgReceive.VIPALERT
		public const int UI_ZHUANSHENGSUCCESS = 82;	// UIMsgReceive.ZHUANSHENSUCESS

		// uiToui 消息号
		public enum UIToUIMsg
		{
			UITOUI_TREASUREOPEN = 0x1041		// UIMsgType.OPENBONUS: 打开藏宝面板
		}

		// 加载条类型 (LoadingPanel.StartLoadProcess: 1 读取服务器数据)
		public enum UIShowMsg
		{
			LOADING = 1
		}
	}
}
