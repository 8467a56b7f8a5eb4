// Stand-in for the game server's scripts, lets the project's code run here: the server-opening event's level
// race (KaifuActivityPanel, "levelgift"): "Open" its time left (talk 1: "seconds?") and its rows (talk 0:
// "myLevel:level_n_state_[name_type_count]...:...:?", state E to take, D not reached, O taken); "100" the red
// dots (talk 100: "0:rows to take#?"); n taking row n once its level is reached (talk 2: "n?", then the dots).
// The rows' items go to the bag; a refusal is the float of its reason. "BossReliveTime" (TesewanfaPanel, any
// param): the bosses of the list alive (0_0) or the seconds to their coming back (1_seconds), "state_time:...".
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("levelgift")]
		static void KaifuLevels(ScriptCall call)
		{
			World w = call.World;
			WorldCharacter c = call.Me;
			if (call.Param == "Open")
			{
				List<int> types = new List<int>();
				string rows = c.level + ":";
				for (int i = 0; i < w.kaifuLevels.Count; i++)
				{
					WorldLevelGift g = w.kaifuLevels[i];
					rows += g.level + "_" + (i + 1) + "_" + KaifuState(c, g, i + 1);
					foreach (WorldReward r in g.items)
					{
						InterItemDef d = w.FindItemDef(r.type, null);
						rows += "_[" + (d == null ? "" : d.mName) + "_" + r.type + "_" + r.count + "]";
						types.Add(r.type);
					}
					rows += ":";
				}
				call.Session.SendItemDefs(types);
				call.Icon(1, KaifuLeft(w) + "?");
				call.Icon(0, rows + "?");
				return;
			}
			if (call.Param == "100")
			{
				KaifuRed(call);
				return;
			}
			int n;
			int.TryParse(call.Param, out n);
			string refused = null;
			if (n < 1 || n > w.kaifuLevels.Count)
				refused = "没有这个奖励";
			else if (c.kaifuTaken.Contains(n))
				refused = "已经领取过了";
			else if (c.level < w.kaifuLevels[n - 1].level)
				refused = "等级不足";
			else if (!Give(call.Session, w.kaifuLevels[n - 1].items))
				refused = "背包已满";
			GameServerHost.Log("levelgift " + n + ": " + (refused ?? "taken"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			c.kaifuTaken.Add(n);
			call.Icon(2, n + "?");
			KaifuRed(call);
		}

		// seconds left of the event (its end counted from the first asking)
		static long KaifuLeft(World w)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			if (w.kaifuEnds == 0)
				w.kaifuEnds = now + w.kaifuSeconds;
			return Math.Max(0, w.kaifuEnds - now);
		}

		[Script("BossReliveTime")]
		static void BossReliveTime(ScriptCall call)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			List<string> rows = new List<string>();
			foreach (WorldBoss b in call.World.bosses)
			{
				WorldMonster m = call.World.FindMap(b.map).monsters.Find(x => x.id == b.monster);
				rows.Add(m.dead ? "1_" + Math.Max(0, m.comesBack - now) : "0_0");
			}
			call.Icon(0, string.Join(":", rows) + ":");
		}

		static string KaifuState(WorldCharacter c, WorldLevelGift g, int n)
		{
			return c.kaifuTaken.Contains(n) ? "O" : c.level >= g.level ? "E" : "D";
		}

		// the red dot of the level race's tab (0): the rows to take
		static void KaifuRed(ScriptCall call)
		{
			int due = 0;
			for (int i = 0; i < call.World.kaifuLevels.Count; i++)
				if (KaifuState(call.Me, call.World.kaifuLevels[i], i + 1) == "E")
					due++;
			call.Icon(100, "0:" + due + "#?");
		}
	}
}
