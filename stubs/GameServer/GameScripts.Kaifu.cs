// Stand-in for the game server's scripts, lets the project's code run here: the server-opening event's level
// race (KaifuActivityPanel, "levelgift"): "Open" its time left (talk 1: "seconds?") and its rows (talk 0:
// "myLevel:level_n_state_[name_type_count]...:...:?", state E to take, D not reached, O taken); "100" the red
// dots (talk 100: "0:rows to take#?"); n taking row n once its level is reached (talk 2: "n?", then the dots).
// The rows' items go to the bag; a refusal is the float of its reason. "levelchart" (the level ranking) "Open":
// the title (talk 0: "seconds_myRank_first_last_[name_type_count]...:n_state?" for my reward, n its bracket, or
// "seconds:0_D?" out of the ranks) and the brackets (talk 1: "first_last_<name_level_...>_[...]:...:?", -1 an
// empty place), the world's characters by level; "guildchart" "Open": the time left (talk 1) and the ranks (talk
// 0: "myGuild:name_power_n_state_[...]:...:?", # an empty rank), the guilds by their members' power; n takes
// the reward of bracket (rank) n once the event ended (talk 2: "n?", then the dots). "BossReliveTime" (TesewanfaPanel, any
// param): the bosses of the list alive (0_0) or the seconds to their coming back (1_seconds), "state_time:...".
using System;
using System.Collections.Generic;
using System.Linq;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("levelgift")]
		static void KaifuLevels(ScriptCall call)
		{
			if (KaifuOtherRace(call))
				return;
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

		[Script("levelchart")]
		static void KaifuLevelChart(ScriptCall call)
		{
			if (KaifuOtherChart(call))
				return;
			World w = call.World;
			List<WorldCharacter> ranks = KaifuLevelRanks(w);
			int mine = KaifuMyRank(call);
			if (call.Param == "Open")
			{
				List<int> types = new List<int>();
				string title = KaifuLeft(w).ToString();
				if (mine > 0)
				{
					WorldRankGift g = w.kaifuRanks[mine - 1];
					title += "_" + (ranks.IndexOf(call.Me) + 1) + "_" + g.first + "_" + g.last + KaifuRewards(w, g, types);
				}
				title += ":" + mine + "_" + KaifuChartState(w, mine, call.Me.kaifuRankTaken) + "?";
				string rows = "";
				foreach (WorldRankGift g in w.kaifuRanks)
				{
					List<string> names = new List<string>();
					for (int r = g.first; r <= g.last && r <= ranks.Count; r++)
						names.Add(ranks[r - 1].name + "_" + ranks[r - 1].level);
					if (names.Count == 0)
						names.Add("-1_0");
					rows += g.first + "_" + g.last + "_<" + string.Join("_", names) + ">" + KaifuRewards(w, g, types) + ":";
				}
				call.Session.SendItemDefs(types);
				call.Icon(0, title);
				call.Icon(1, rows + "?");
				return;
			}
			int n;
			int.TryParse(call.Param, out n);
			if (KaifuChartRefused(call, w.kaifuRanks, n, mine, call.Me.kaifuRankTaken))
				return;
			call.Me.kaifuRankTaken = true;
			call.Icon(2, n + "?");
			KaifuRed(call);
		}

		[Script("guildchart")]
		static void KaifuGuildChart(ScriptCall call)
		{
			World w = call.World;
			List<WorldGuild> ranks = KaifuGuildRanks(w);
			WorldGuildMember member;
			WorldGuild guild = w.GuildOf(call.Me.name, out member);
			int mine = KaifuMyGuildRank(call);
			if (call.Param == "Open")
			{
				List<int> types = new List<int>();
				string rows = (guild == null ? "" : guild.name) + ":";
				for (int i = 0; i < w.kaifuGuilds.Count; i++)
				{
					WorldGuild g = i < ranks.Count ? ranks[i] : null;
					rows += (g == null ? "#_0" : g.name + "_" + KaifuGuildPower(w, g)) + "_" + (i + 1) + "_"
						+ KaifuChartState(w, mine == i + 1 ? mine : 0, call.Me.kaifuGuildTaken) + KaifuRewards(w, w.kaifuGuilds[i], types) + ":";
				}
				call.Session.SendItemDefs(types);
				call.Icon(1, KaifuLeft(w) + "?");
				call.Icon(0, rows + "?");
				return;
			}
			int n;
			int.TryParse(call.Param, out n);
			if (KaifuChartRefused(call, w.kaifuGuilds, n, mine, call.Me.kaifuGuildTaken))
				return;
			call.Me.kaifuGuildTaken = true;
			call.Icon(2, n + "?");
			KaifuRed(call);
		}

		// the world's characters by level (then experience)
		static List<WorldCharacter> KaifuLevelRanks(World w)
		{
			List<WorldCharacter> all = new List<WorldCharacter>();
			foreach (WorldAccount a in w.accounts)
				all.AddRange(a.characters);
			return all.OrderByDescending(c => c.level).ThenByDescending(c => c.exp).ToList();
		}

		// the level ranking's bracket of the character, 0 none
		static int KaifuMyRank(ScriptCall call)
		{
			return KaifuBracket(call.World.kaifuRanks, KaifuLevelRanks(call.World).IndexOf(call.Me) + 1);
		}

		// the guild ranking's rank of the character's guild (a member's), 0 none
		static int KaifuMyGuildRank(ScriptCall call)
		{
			WorldGuildMember member;
			WorldGuild guild = call.World.GuildOf(call.Me.name, out member);
			if (guild == null || member.title == World.GUILD_APPLICANT)
				return 0;
			return KaifuBracket(call.World.kaifuGuilds, KaifuGuildRanks(call.World).IndexOf(guild) + 1);
		}

		// the guilds by their members' power
		static List<WorldGuild> KaifuGuildRanks(World w)
		{
			return w.guilds.OrderByDescending(g => KaifuGuildPower(w, g)).ToList();
		}

		static int KaifuGuildPower(World w, WorldGuild g)
		{
			int power = 0;
			foreach (WorldGuildMember m in g.members)
			{
				WorldCharacter c = w.FindCharacter(m.name);
				if (c != null && m.title != World.GUILD_APPLICANT)
					power += c.power;
			}
			return power;
		}

		// the bracket (1 the first) rewarding the rank, 0 none
		static int KaifuBracket(List<WorldRankGift> gifts, int rank)
		{
			return rank < 1 ? 0 : gifts.FindIndex(g => rank >= g.first && rank <= g.last) + 1;
		}

		static string KaifuRewards(World w, WorldRankGift g, List<int> types)
		{
			string s = "";
			foreach (WorldReward r in g.items)
			{
				InterItemDef d = w.FindItemDef(r.type, null);
				s += "_[" + (d == null ? "" : d.mName) + "_" + r.type + "_" + r.count + "]";
				types.Add(r.type);
			}
			return s;
		}

		// a ranking's reward: E to take (the event ended, mine), O taken, D not
		static string KaifuChartState(World w, int mine, bool taken)
		{
			return taken && mine > 0 ? "O" : mine > 0 && KaifuLeft(w) == 0 ? "E" : "D";
		}

		static bool KaifuChartRefused(ScriptCall call, List<WorldRankGift> gifts, int n, int mine, bool taken)
		{
			string refused = null;
			if (n < 1 || n > gifts.Count)
				refused = "没有这个奖励";
			else if (taken)
				refused = "已经领取过了";
			else if (KaifuLeft(call.World) > 0)
				refused = "活动结束后才能领取";
			else if (mine != n)
				refused = "没有达到排名";
			else if (!Give(call.Session, gifts[n - 1].items))
				refused = "背包已满";
			GameServerHost.Log(call.Name + " " + n + ": " + (refused ?? "taken"));
			if (refused != null)
				call.Session.SystemMsg(refused, 100);
			return refused != null;
		}

		static string KaifuState(WorldCharacter c, WorldLevelGift g, int n)
		{
			return c.kaifuTaken.Contains(n) ? "O" : c.level >= g.level ? "E" : "D";
		}

		// the red dots of the level race's tab (0): the rows to take; of the level (3) and guild (6) rankings' tabs, under the level race's title
		static void KaifuRed(ScriptCall call)
		{
			int due = 0;
			for (int i = 0; i < call.World.kaifuLevels.Count; i++)
				if (KaifuState(call.Me, call.World.kaifuLevels[i], i + 1) == "E")
					due++;
			call.Icon("levelgift", 100, "0:" + due + "#3:" + (KaifuChartState(call.World, KaifuMyRank(call), call.Me.kaifuRankTaken) == "E" ? 1 : 0)
				+ "#6:" + (KaifuChartState(call.World, KaifuMyGuildRank(call), call.Me.kaifuGuildTaken) == "E" ? 1 : 0) + KaifuOtherRed(call) + "#?");
		}
	}
}
