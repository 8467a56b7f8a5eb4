namespace GarteRel
{
	// Message types of the login steps. Those LoginController sends to uiToui hold the UIMessage number of
	// the panel job; MsgTYPE_COMBAT goes to GameMsgReceive.uiTogame (enter the game), MsgTYPE_RSA is the
	// authentication kind handed to InterClient.Authenticate.
	public enum MsgTYPE
	{
		MsgTYPE_RSA = 1,
		MsgTYPE_COMBAT = 0x5300,
		MsgTYPE_NET_CONNECT_TIMEOUT = (int)UIMessage.NONETWORKTIPS_OPEN,
		MsgTYPE_NETWORK_INTRRRUPT = (int)UIMessage.LOADINGPANEL_OUT,
		MsgTYPE_VERIFY_ERROR = (int)UIMessage.LOADINGPANEL_OUT,
		MsgTYPE_NET_LIST_ARE_S = (int)UIMessage.SELECTSERVERPANEL_OPEN,
	}
}
