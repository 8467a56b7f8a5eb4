// Stand-in for the game server, lets the project's code run here: the talk requests, handed to the
// server's scripts (GameScripts).
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		// IconTalk(npcname, map, param): npcname names the script
		[Request(MessageType.CM_ICON_TALK)]
		private void IconTalk(ByteArray msg)
		{
			ScriptCall call = new ScriptCall { Session = this };
			call.Name = InterFrame.ReadRequestString(msg);
			call.Map = InterFrame.ReadRequestString(msg);
			call.Param = InterFrame.ReadRequestString(msg);
			GameScripts.Run(call);
		}

		// ServerScript(param): param names the script
		[Request(MessageType.CM_SERVER_SCRIPT)]
		private void ServerScript(ByteArray msg)
		{
			ScriptCall call = new ScriptCall { Session = this };
			call.Name = InterFrame.ReadRequestString(msg);
			GameScripts.Run(call);
		}
	}
}
