// uiToui number NewPlayerTips sends when the player starts: the tips close and the main interface returns.
public enum eMsgOperate
{
	eOP_ShowMainInterface = (int)UIMessage.NEWPLAYERTIPS_TIPSPANEL_CLOSE,
}
