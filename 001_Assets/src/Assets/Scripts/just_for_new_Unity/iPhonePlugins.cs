// Numbers of the trade panel: messages to uiToui and the NetLoadData tag of its icon loads.
public static class iPhonePlugins
{
	public static class NotificationType
	{
		public const int TransactionStart = UIMsgType.PLAYER_TRANSACTION;
		public const int TransactionEnd = UIMsgType.CHANGEUIDEPTH;		// OtherClick: a click on the panel (param: its GameObject)
		public const int ChangeView = UIMsgType.PLAYER_TRANSACTION;
	}
}
