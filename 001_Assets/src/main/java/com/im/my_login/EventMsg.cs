// uiToui numbers the SDK receiver sends: a login with the SDK's user id (param: uid, sessionId, pid),
// and the SDK's "back to login".
public enum EventMsg
{
	SDK_LOGIN = (int)UIMessage.FASTADD_IN,
	DEL_INTER_GHOST = (int)UIMessage.BACKTOLOGIN,
}
