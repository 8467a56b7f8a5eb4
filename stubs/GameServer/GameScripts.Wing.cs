// Stand-in for the game server's scripts, lets the project's code run here: the wing panel's script "chibang":
// 100 what each level takes, gold#羽灵 a level from the second, ';' between (talk 0); 1100 + n raises the worn
// wing to level n: the wing below worn, the level's feather, the 羽灵 and the gold are taken, the worn wing
// becomes the next (talk 1); lacking any, refused with the tip. The one-key upgrade: after talks 0 and 1 the
// 元宝 the missing feather and 羽灵 of the next level cost, its name and its key 1200 + n (talk 3; again after
// each NpcBuy, so the price follows the bag); 1200 + n buys them and raises the wing as 1100 + n does.
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		const int WING_LEVEL_UP = 1100, WING_FAST_LEVEL_UP = 1200;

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
				WingFastTalk(call, w, call.Me);
			}
			else if (p > WING_LEVEL_UP + 1 && p - WING_LEVEL_UP - 2 < w.wingLevels.Count)
				WingLevelUp(call, w, call.Me, p - WING_LEVEL_UP, false);
			else if (p > WING_FAST_LEVEL_UP + 1 && p - WING_FAST_LEVEL_UP - 2 < w.wingLevels.Count)
				WingLevelUp(call, w, call.Me, p - WING_FAST_LEVEL_UP, true);
		}

		// the 元宝 the level's missing feather and 羽灵 cost
		static int WingMissingVcoin(World w, WorldCharacter c, int level)
		{
			int feathers = Math.Max(0, 1 - w.BagCount(c, World.FEATHER_FIRST + level - 1));
			int spirits = Math.Max(0, w.wingLevels[level - 2].spirit - w.BagCount(c, World.FEATHER_SPIRIT));
			return feathers * w.wingFeatherVcoin + spirits * w.wingSpiritVcoin;
		}

		// the one-key upgrade to the level above the worn wing: its price, name and key
		static void WingFastTalk(ScriptCall call, World w, WorldCharacter c)
		{
			WorldItem worn = c.ItemAt(World.POS_WING);
			if (worn == null)
				return;
			int level = worn.type - World.WING_FIRST + 2;
			if (level < 2 || level - 2 >= w.wingLevels.Count)
				return;
			InterItemDef d = w.FindItemDef(World.WING_FIRST + level - 1, null);
			call.Icon(3, WingMissingVcoin(w, c, level) + "#" + (d != null ? d.mName : "") + "#" + (WING_FAST_LEVEL_UP + level));
		}

		// the bag changed by a purchase (NpcBuy): the one-key price again, for the panel if it is open
		public static void WingPrice(GameSession s)
		{
			WingFastTalk(new ScriptCall { Session = s, Name = "chibang" }, s.World, s.mChar);
		}

		// buy: the missing feather and 羽灵 bought with 元宝 (the one-key upgrade)
		static void WingLevelUp(ScriptCall call, World w, WorldCharacter c, int level, bool buy)
		{
			WorldWingLevel l = w.wingLevels[level - 2];
			WorldItem worn = c.ItemAt(World.POS_WING);
			int feather = World.FEATHER_FIRST + level - 1;
			int vcoin = buy ? WingMissingVcoin(w, c, level) : 0;
			string refused = null;
			if (worn == null || worn.type != World.WING_FIRST + level - 2)
				refused = "需要装备上一级翅膀";
			else if (!buy && (w.BagCount(c, feather) < 1 || w.BagCount(c, World.FEATHER_SPIRIT) < l.spirit))
				refused = "翅膀材料不足";
			else if (c.vcoin < vcoin)
				refused = "元宝不足";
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
			c.vcoin -= vcoin;
			worn.type = World.WING_FIRST + level - 1;
			changed.Add(worn);
			GameServerHost.Log("chibang: the wing up to level " + level + " (" + worn.type + ")" + (buy ? ", " + vcoin + " 元宝 spent" : ""));
			call.Session.SendItemDefs(new[] { worn.type });
			call.Session.SendItems(changed);
			call.Session.Send(call.Session.MoneyUpdate());
			call.Icon(1, level.ToString());
			WingFastTalk(call, w, c);
		}
	}
}
