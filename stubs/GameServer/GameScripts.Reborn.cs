// Stand-in for the game server's scripts, lets the project's code run here: the 转生使者's talk, his dialog (world.json
// "npcTalks") after the rebirth's numbers (his panel shows both).
namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("转生使者")]
		static void RebornEnvoy(ScriptCall call)
		{
			call.Session.Send(call.Session.RebornInfo());
			call.Npc(call.NpcId, call.Name, call.World.NpcDialog(call.Name, call.Param) ?? "");
		}
	}
}
