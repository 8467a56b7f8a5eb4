// Stand-in for the game server's scripts, lets the project's code run here: the blood-jade dungeon's envoy "血玉使者"
// (the dungeons' list's 前往 walks to him): his first talk is his dialog, its "enter" ("talk_enter") takes the
// character into the dungeon (a map "xueyu" of world.json, by its exit), where its count down starts.
namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("血玉使者")]
		static void XueYuEnvoy(ScriptCall call)
		{
			WorldMap to = call.World.maps.Find(m => m.xueyu);
			if (call.Param == "enter" && to != null)
			{
				call.Session.ChangeMap(to, to.conns[0].x + 1, to.conns[0].y + 1);
				return;
			}
			string dialog = call.Param == World.FIRST_TALK ? call.World.NpcFirstTalk(call.Me, call.Name) : call.World.NpcDialog(call.Name, call.Param);
			GameServerHost.Log("血玉使者 (" + call.Param + ")" + (dialog == null ? ": no such talk" : ""));
			if (dialog != null)
				call.Npc(call.NpcId, call.Name, dialog);
		}
	}
}
