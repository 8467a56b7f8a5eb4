// Messages DisplayGround sends (to uiToui, and LOAD_MAP_END through its own map-data queue).
// Where uiToui has a case for the job, the member holds that UIMessage number.
public enum ToUI
{
	LOAD_MAP_END = GarteRel.GarteRelEvent.VDMLOADOK,		// NetLoaderMapData: new Msgparam{msgType = 4097, param = mapdata}
	CLOSE_LOADING_PANEL = (int)UIMessage.GAMECAMERAEFFECT_OUT,	// map changed: the map-loading screen goes out
	OPEN_GAMEPLAYER = (int)UIMessage.LOADINGPANEL_OUT,			// first map loaded: the login loading panel closes
	OPEN_FIRST_VIEW = (int)UIMessage.GAMEINSTRUCTION,			// first time in the game: the instruction splash (then QUITGAMEINST: new player tips)
	SHOW_WAIGUA = 0x5100,									// clock cheat found (no uiToui case)
	SHOW_GAMEPLAYERHP = (int)UIMessage.PLAYERPROPERTY_OTHER,	// target chosen: its status (OtherPlayerStatus: name, HP, the menu)
}
