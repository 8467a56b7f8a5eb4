// uiToui numbers of the copy/PK countdowns (FBCOUNTTIME) and the recharge reward (ChongZhi).
public enum emMsgType
{
	type_FBCountTime = (int)UIMessage.FBCOUNTTIME_PANEL_OUT,		// countdown over: close it
	type_PKCountTimeStart = (int)UIMessage.PKCOUNTTIME_PANEL,
	type_PKChatClose = (int)UIMessage.PKCOUNTTIME_PANEL_OUT,
	type_Activity = (int)UIMessage.ACTIVITYCZJL,				// 充值奖励
}
