// Stand-in for the game server's scripts, lets the project's code run here: an npc's talk (NpcTalk) answers
// the npc's dialog from the world; a script of the npc's name, where there is one, answers instead.
namespace GameServer
{
	public static partial class GameScripts
	{
		// NpcTalk(npc, param): the npc's script, else its dialog for param; false when it has neither
		public static bool NpcTalk(ScriptCall call)
		{
			if (Has(call.Name))
				return Run(call);
			string dialog = call.World.NpcDialog(call.Name, call.Param);
			GameServerHost.Log("npc \"" + call.Name + "\" (" + call.Param + ")" + (dialog == null ? ": no such talk" : ""));
			if (dialog == null)
				return false;
			call.Npc(call.NpcId, call.Name, dialog);
			return true;
		}
	}
}
