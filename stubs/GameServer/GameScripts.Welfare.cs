// Stand-in for the game server's scripts, lets the project's code run here: the welfare panel (Fuli). "djlb"
// the level gift: 100 its rows (talk 0: "level_reborn;type*count,...;n#...?taken;taken;_"), 1000 + n taking row
// n once its level is reached (talk 1: "n?"); "newcountdown" the online gift: 100 its rows (talk 0:
// "seconds_state_n:type*count,...#...", state O taken, E due, D not yet), n taking row n once due (talk 1: "n?",
// then the count down to the next row). The rows' items go to the bag; a refusal is the float of its reason.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("djlb")]
		static void LevelGift(ScriptCall call)
		{
			int p;
			int.TryParse(call.Param, out p);
			World w = call.World;
			WorldCharacter c = call.Me;
			if (p == 100)
			{
				List<string> rows = new List<string>();
				List<int> types = new List<int>();
				for (int i = 0; i < w.levelGift.Count; i++)
				{
					WorldLevelGift g = w.levelGift[i];
					rows.Add(g.level + "_" + g.reborn + ";" + Items(g.items, types) + ";" + (i + 1));
				}
				call.Session.SendItemDefs(types);
				call.Icon(0, string.Join("#", rows) + "?" + string.Join(";", c.levelGiftTaken) + ";_");
				return;
			}
			int n = p - 1000;
			string refused = null;
			if (n < 1 || n > w.levelGift.Count)
				refused = "没有这个奖励";
			else if (c.levelGiftTaken.Contains(n))
				refused = "已经领取过了";
			else if (c.reborn < w.levelGift[n - 1].reborn || (c.reborn == w.levelGift[n - 1].reborn && c.level < w.levelGift[n - 1].level))
				refused = "等级不足";
			else if (!Give(call.Session, w.levelGift[n - 1].items))
				refused = "背包已满";
			GameServerHost.Log("djlb " + n + ": " + (refused ?? "taken"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			c.levelGiftTaken.Add(n);
			call.Icon(1, n + "?");
		}

		[Script("newcountdown")]
		static void OnlineGift(ScriptCall call)
		{
			int p;
			int.TryParse(call.Param, out p);
			World w = call.World;
			WorldCharacter c = call.Me;
			int online = call.Session.OnlineSeconds();
			if (p == 100)
			{
				List<string> rows = new List<string>();
				List<int> types = new List<int>();
				for (int i = 0; i < w.onlineGift.Count; i++)
				{
					WorldOnlineGift g = w.onlineGift[i];
					string state = c.onlineTaken.Contains(i + 1) ? "O" : online >= g.minutes * 60 ? "E" : "D";
					rows.Add(g.minutes * 60 + "_" + state + "_" + (i + 1) + ":" + Items(g.items, types));
				}
				call.Session.SendItemDefs(types);
				call.Icon(0, string.Join("#", rows));
				return;
			}
			string refused = null;
			if (p < 1 || p > w.onlineGift.Count)
				refused = "没有这个奖励";
			else if (c.onlineTaken.Contains(p))
				refused = "已经领取过了";
			else if (online < w.onlineGift[p - 1].minutes * 60)
				refused = "在线时间不足";
			else if (!Give(call.Session, w.onlineGift[p - 1].items))
				refused = "背包已满";
			GameServerHost.Log("newcountdown " + p + ": " + (refused ?? "taken"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			c.onlineTaken.Add(p);
			call.Icon(1, p + "?");
			int due = call.Session.OnlineGiftDue();
			if (due > 0)
				call.Session.Send(call.Session.CountDown(GameSession.ONLINE_GIFT, due));
		}

		// "type*count,..." (the types noted for their definitions)
		static string Items(List<WorldReward> items, List<int> types)
		{
			List<string> list = new List<string>();
			foreach (WorldReward r in items)
			{
				list.Add(r.type + "*" + r.count);
				types.Add(r.type);
			}
			return string.Join(",", list);
		}

		// the items into the bag (none when one does not fit), with their updates
		public static bool Give(GameSession s, List<WorldReward> items)
		{
			World w = s.World;
			foreach (WorldReward r in items)
				if (!w.BagFits(s.mChar, r.type, r.count))
					return false;
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (WorldReward r in items)
				foreach (KeyValuePair<WorldItem, int> added in w.BagAdd(s.mChar, r.type, r.count))
					msgs.Add(s.ItemAdd(added.Key, added.Value));
			s.Send(msgs.ToArray());
			return true;
		}
	}
}
