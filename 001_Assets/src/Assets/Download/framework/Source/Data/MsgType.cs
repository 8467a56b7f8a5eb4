namespace GarteRel
{
	// Msgparam.msgType values OtherPlayerStatus sends to uiToui. Those with a uiToui case hold its UIMessage
	// number; the task-list pair has no case there and keeps numbers of its own.
	public static class MsgType
	{
		public const int check_OtherEquipToui_Object = (int)UIMessage.PLAYERPROPERTYPANEL_IN;	// view the player's equipment
		public const int idtoui_friends_lableStr_Object = (int)UIMessage.FASTADDFRIEND;		// param: name
		public const int task_PrivatetuoStr_Object = (int)UIMessage.CHAT_FRIENDPERSONAL;		// param: name
		public const int OtherStatusTouiOperation_Object = UIMsgType.CHANGEUIDEPTH;			// a click on the panel, as the other OtherClick senders
		public const int close_taskpanelTouplayer_Object = 0x5200;
		public const int task_panelToupStatus_Object = 0x5201;
	}
}
