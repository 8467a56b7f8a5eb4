// uiToui number the opening-activity panel sends from its close button.
public enum GameMessage
{
	GuanBiKaiFuPanel = (int)UIMessage.KAIFUPANEL_OUT,
}
