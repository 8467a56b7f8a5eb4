// Stand-in for the game server's scripts, lets the project's code run here: the teleporter "传送员". His
// first talk is his dialog (the client opens the transfer panel on it); a place of the panel
// (TransferController: "talk_<place>") flies the character there (world.json "transfers").
namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("传送员")]
		static void Transfer(ScriptCall call)
		{
			WorldTransfer place;
			WorldMap to = call.World.transfers.TryGetValue(call.Param, out place) ? call.World.FindMap(place.map) : null;
			if (to != null)
			{
				call.Session.ChangeMap(to, place.x, place.y);
				return;
			}
			string dialog = call.Param == World.FIRST_TALK ? call.World.NpcFirstTalk(call.Me, call.Name) : call.World.NpcDialog(call.Name, call.Param);
			GameServerHost.Log("传送员 (" + call.Param + ")" + (dialog == null ? ": no such place" : ""));
			if (dialog != null)
				call.Npc(call.NpcId, call.Name, dialog);
		}
	}
}
