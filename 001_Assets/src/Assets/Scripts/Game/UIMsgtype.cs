// uiToui number RevivalController sends before reviving: the grey death screen goes.
public enum UIMsgtype
{
	HideUIRevival = (int)UIMessage.REVIVALPANEL_RECOVERY,
}
