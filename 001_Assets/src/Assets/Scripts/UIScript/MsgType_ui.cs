// uiToui numbers the mall sends.
public enum MsgType_ui
{
	Arrive_IntroPanel = UIMsgType.CHANGEUIDEPTH,		// a click on the panel (param: its GameObject), as other OtherClick senders
	Goto_Backstage_Page = (int)UIMessage.BUYMORE,			// recharge
	Remove_NpcMall = (int)UIMessage.MALLPANEL_OUT,			// close the mall / NPC shop
}
