// Stand-in for the game server's scripts, lets the project's code run here: the server-opening event's other tabs
// (KaifuActivityPanel). "levelgift" "OpenCE" the power race, "OpenWings" the wing race, "OpenYs" the spirit (元神)
// race: as the level race's "Open" (talk 1 the time left, talk 0 "mine:value_id_state_[name_type_count]...:...:?"),
// mine the power, the wing's or the spirit's level, each row's id "CE"n, "Wings"n or "Ys"n, which takes it once
// reached (talk 2: "id?", then the red dots);
// "OpenHours" (全民有礼, talk 0) how many of the world's characters reached its level, "未达成" until enough.
// "levelchart" "OpenCE" the power ranking (the world's characters by power; its rows "first_last_[...]_the rewards'
// worth"), "OpenMount" the mount ranking (the characters with a mount by its grade; its rows as the level
// ranking's, each "name_grade"): the title and rows as the level ranking's, my reward "CE"n or "Mount"n, taken
// once the event ended (talk 2).
using System;
using System.Collections.Generic;
using System.Linq;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		// a race of another tab: its rows, or one taken; false for the level race's params
		static bool KaifuOtherRace(ScriptCall call)
		{
			World w = call.World;
			WorldCharacter c = call.Me;
			if (call.Param == "OpenHours")
			{
				int reached = KaifuLevelRanks(w).Count(x => x.level >= w.kaifuAllLevel);
				call.Icon(0, "全服" + w.kaifuAllLevel + "级玩家 " + reached + "/" + w.kaifuAllCount + (reached >= w.kaifuAllCount ? " 已达成" : " 未达成") + "?");
				return true;
			}
			string prefix = null;
			foreach (string p in new[] { "CE", "Wings", "Ys" })
				if (call.Param.StartsWith(p) || call.Param == "Open" + p)
					prefix = p;
			if (prefix == null)
				return false;
			List<WorldLevelGift> gifts = KaifuRaceGifts(w, prefix);
			int mine = KaifuRaceValue(c, prefix);
			if (call.Param.StartsWith("Open"))
			{
				List<int> types = new List<int>();
				string rows = mine + ":";
				for (int i = 0; i < gifts.Count; i++)
					rows += gifts[i].level + "_" + prefix + (i + 1) + "_" + KaifuRowState(c, gifts[i], prefix + (i + 1), mine)
						+ KaifuRewards(w, new WorldRankGift { items = gifts[i].items }, types) + ":";
				call.Session.SendItemDefs(types);
				call.Icon(1, KaifuLeft(w) + "?");
				call.Icon(0, rows + "?");
				return true;
			}
			int n;
			int.TryParse(call.Param.Substring(prefix.Length), out n);
			string refused = null;
			if (n < 1 || n > gifts.Count)
				refused = "没有这个奖励";
			else if (c.kaifuRowsTaken.Contains(call.Param))
				refused = "已经领取过了";
			else if (mine < gifts[n - 1].level)
				refused = prefix == "CE" ? "战力不足" : prefix == "Ys" ? "元神等级不足" : "翅膀等级不足";
			else if (!Give(call.Session, gifts[n - 1].items))
				refused = "背包已满";
			GameServerHost.Log("levelgift " + call.Param + ": " + (refused ?? "taken"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return true;
			}
			c.kaifuRowsTaken.Add(call.Param);
			call.Icon(2, call.Param + "?");
			KaifuRed(call);
			return true;
		}

		static List<WorldLevelGift> KaifuRaceGifts(World w, string prefix)
		{
			return prefix == "CE" ? w.kaifuPowers : prefix == "Ys" ? w.kaifuSpirits : w.kaifuWings;
		}

		// the character's power, his spirit's level, or his wing's level (the wing worn: WING_FIRST level 1 ...)
		static int KaifuRaceValue(WorldCharacter c, string prefix)
		{
			if (prefix == "CE")
				return c.power;
			if (prefix == "Ys")
				return c.SpiritLevel;
			WorldItem wing = c.ItemAt(World.POS_WING);
			return wing == null ? 0 : wing.type - World.WING_FIRST + 1;
		}

		static string KaifuRowState(WorldCharacter c, WorldLevelGift g, string id, int mine)
		{
			return c.kaifuRowsTaken.Contains(id) ? "O" : mine >= g.level ? "E" : "D";
		}

		// a ranking of another tab: its title and rows, or my reward taken; false for the level ranking's params
		static bool KaifuOtherChart(ScriptCall call)
		{
			string prefix = call.Param.EndsWith("CE") || call.Param.StartsWith("CE") ? "CE" : call.Param.EndsWith("Mount") || call.Param.StartsWith("Mount") ? "Mount" : null;
			if (prefix == null)
				return false;
			World w = call.World;
			WorldCharacter c = call.Me;
			List<WorldRankGift> gifts = prefix == "CE" ? w.kaifuPowerRanks : w.kaifuMountRanks;
			List<WorldCharacter> ranks = KaifuOtherRanks(w, prefix);
			int mine = KaifuBracket(gifts, ranks.IndexOf(c) + 1);
			bool taken = prefix == "CE" ? c.kaifuPowerRankTaken : c.kaifuMountRankTaken;
			if (call.Param.StartsWith("Open"))
			{
				List<int> types = new List<int>();
				string title = KaifuLeft(w).ToString();
				if (mine > 0)
				{
					WorldRankGift g = gifts[mine - 1];
					title += "_" + (ranks.IndexOf(c) + 1) + "_" + g.first + "_" + g.last + KaifuRewards(w, g, types);
				}
				title += ":" + prefix + mine + "_" + KaifuChartState(w, mine, taken) + "?";
				string rows = "";
				foreach (WorldRankGift g in gifts)
				{
					rows += g.first + "_" + g.last;
					if (prefix == "CE")
					{
						int worth = g.items.Sum(r => { InterItemDef d = w.FindItemDef(r.type, null); return (d == null ? 0 : d.mPrice) * r.count; });
						rows += KaifuRewards(w, g, types) + "_" + worth + ":";
						continue;
					}
					List<string> names = new List<string>();
					for (int r = g.first; r <= g.last && r <= ranks.Count; r++)
						names.Add(ranks[r - 1].name + "_" + KaifuMountGrade(w, ranks[r - 1]));
					if (names.Count == 0)
						names.Add("-1_0");
					rows += "_<" + string.Join("_", names) + ">" + KaifuRewards(w, g, types) + ":";
				}
				call.Session.SendItemDefs(types);
				call.Icon(0, title);
				call.Icon(1, rows + "?");
				return true;
			}
			int n;
			int.TryParse(call.Param.Substring(prefix.Length), out n);
			if (KaifuChartRefused(call, gifts, n, mine, taken))
				return true;
			if (prefix == "CE")
				c.kaifuPowerRankTaken = true;
			else
				c.kaifuMountRankTaken = true;
			call.Icon(2, call.Param + "?");
			KaifuRed(call);
			return true;
		}

		// the world's characters by power, or those with a mount by its grade (then its exp)
		static List<WorldCharacter> KaifuOtherRanks(World w, string prefix)
		{
			List<WorldCharacter> all = KaifuLevelRanks(w);
			if (prefix == "CE")
				return all.OrderByDescending(x => x.power).ToList();
			return all.Where(x => x.mount != null).OrderByDescending(x => KaifuMountGrade(w, x)).ThenByDescending(x => x.mount.mUExp).ToList();
		}

		static int KaifuMountGrade(World w, WorldCharacter c)
		{
			InterMountDef d = c.mount == null ? null : w.mountDefs.Find(m => m.mType_id == c.mount.mTypeId);
			return d == null ? 0 : d.mGrade;
		}

		// the red dots of the power race (1), the power ranking (2), the wing race (4), the spirit race (5) and the mount ranking (10)
		static string KaifuOtherRed(ScriptCall call)
		{
			World w = call.World;
			WorldCharacter c = call.Me;
			string red = "";
			foreach (string prefix in new[] { "CE", "Wings", "Ys" })
			{
				List<WorldLevelGift> gifts = KaifuRaceGifts(w, prefix);
				int due = 0;
				for (int i = 0; i < gifts.Count; i++)
					if (KaifuRowState(c, gifts[i], prefix + (i + 1), KaifuRaceValue(c, prefix)) == "E")
						due++;
				red += "#" + (prefix == "CE" ? 1 : prefix == "Ys" ? 5 : 4) + ":" + due;
			}
			int power = KaifuBracket(w.kaifuPowerRanks, KaifuOtherRanks(w, "CE").IndexOf(c) + 1);
			int mount = KaifuBracket(w.kaifuMountRanks, KaifuOtherRanks(w, "Mount").IndexOf(c) + 1);
			return red + "#2:" + (KaifuChartState(w, power, c.kaifuPowerRankTaken) == "E" ? 1 : 0)
				+ "#10:" + (KaifuChartState(w, mount, c.kaifuMountRankTaken) == "E" ? 1 : 0);
		}
	}
}
