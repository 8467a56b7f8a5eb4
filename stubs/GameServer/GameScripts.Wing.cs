// Stand-in for the game server's scripts, lets the project's code run here: the wing panel's script "chibang":
// 100 what each level takes, gold#羽灵 a level from the second, ';' between (talk 0); 1100 + n raises the worn
// wing to level n: the wing below worn, the level's feather, the 羽灵 and the gold are taken, the worn wing
// becomes the next (talk 1); lacking any, refused with the tip.
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		const int WING_LEVEL_UP = 1100;

		[Script("chibang")]
		static void Wing(ScriptCall call)
		{
			World w = call.World;
			int p;
			int.TryParse(call.Param, out p);
			if (p == 100)
			{
				List<string> levels = new List<string>();
				foreach (WorldWingLevel l in w.wingLevels)
					levels.Add(l.coin + "#" + l.spirit);
				call.Icon(0, string.Join(";", levels));
			}
			else if (p > WING_LEVEL_UP + 1 && p - WING_LEVEL_UP - 2 < w.wingLevels.Count)
				WingLevelUp(call, w, call.Me, p - WING_LEVEL_UP);
		}

		static void WingLevelUp(ScriptCall call, World w, WorldCharacter c, int level)
		{
			WorldWingLevel l = w.wingLevels[level - 2];
			WorldItem worn = c.ItemAt(World.POS_WING);
			int feather = World.FEATHER_FIRST + level - 1;
			string refused = null;
			if (worn == null || worn.type != World.WING_FIRST + level - 2)
				refused = "需要装备上一级翅膀";
			else if (w.BagCount(c, feather) < 1 || w.BagCount(c, World.FEATHER_SPIRIT) < l.spirit)
				refused = "翅膀材料不足";
			else if (c.gold < l.coin)
				refused = "金币不足";
			if (refused != null)
			{
				GameServerHost.Log("chibang: level " + level + " refused, " + refused);
				call.Session.SystemMsg(refused, 100);
				return;
			}
			List<WorldItem> changed = w.BagTake(c, feather, 1);
			changed.AddRange(w.BagTake(c, World.FEATHER_SPIRIT, l.spirit));
			c.gold -= l.coin;
			worn.type = World.WING_FIRST + level - 1;
			changed.Add(worn);
			GameServerHost.Log("chibang: the wing up to level " + level + " (" + worn.type + ")");
			call.Session.SendItemDefs(new[] { worn.type });
			call.Session.SendItems(changed);
			call.Session.Send(call.Session.MoneyUpdate());
			call.Icon(1, level.ToString());
		}
	}
}
