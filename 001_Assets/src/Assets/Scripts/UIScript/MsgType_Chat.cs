// uiToui number the mall's ShenQiShenJia button sends.
public enum MsgType_Chat
{
	GuildAsyn_SigShow = (int)UIMessage.ACTIVITYSHENQI,
}
