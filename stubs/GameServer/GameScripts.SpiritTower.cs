// Stand-in for the game server's scripts, lets the project's code run here: the spirit tower's npc "神识之塔":
// its first talk lists the floors (world.json "spiritTower"), each with the level it needs and a link
// event:talk_N (the client shows the talk in the tower panel, SpriteTower); N challenges floor N: the character
// enters its map (its count down and the floor's banner follow), or, below its level, is refused with the tip.
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("神识之塔")]
		static void SpiritTower(ScriptCall call)
		{
			World w = call.World;
			int floor;
			if (!int.TryParse(call.Param, out floor) || floor == 100)
			{
				List<string> lines = new List<string> { "神识之塔共" + w.spiritTower.Count + "层，每层限时闯关。" };
				for (int i = 0; i < w.spiritTower.Count; i++)
					lines.Add("[url=event:talk_" + (i + 1) + "][u]挑战第" + (i + 1) + "层[/u][/url] <font color='#ffcc00'>" + w.spiritTower[i].level + "级</font>");
				call.Npc(call.NpcId, call.Name, string.Join("<br>", lines));
				return;
			}
			if (floor < 1 || floor > w.spiritTower.Count)
				return;
			WorldTowerFloor f = w.spiritTower[floor - 1];
			WorldMap to = w.FindMap(f.map);
			if (call.Me.level < f.level || to == null)
			{
				GameServerHost.Log("神识之塔: floor " + floor + " refused");
				call.Session.SystemMsg("等级达到" + f.level + "级才能挑战第" + floor + "层", 100);
				return;
			}
			call.Session.ChangeMap(to, to.safeX, to.safeY);
		}
	}
}
