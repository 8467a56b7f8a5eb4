// Stand-in for the game server's scripts, lets the project's code run here: the recharge activities.
// "czhd" (RechargeActivity): 100 the tabs (talk 0: "title$name|id#...?"), a tab's id its rows (talk 1:
// "text$title*type&count|...#...?", the text ending with what he recharged).
// "czjl" (SevenDayCz, "czjianglipanel"): 0 the running activity of days, 1 the one of amounts, answered under
// the activity's script with its type as the talk: 60 / 47 "row#row#?yuan_seconds||script" (a row
// "type*count_..._state_day", state 1 not open, 2 not reached, 4 can be taken, 5 taken), 37
// "recharged_1:row@row?" (a row "state_need#typexcount_..."), 61 "row;row?" (a row
// "typexcount_...#yuan_script_lN_state_times"); state O taken, E can be taken, N not reached.
// "hfcz", "qtcz", "jfdh", "dbcz" take a row (day N, "lN") once it is reached: its items in the bag (talk 1
// "N?" a day taken, talk 2 "lN" a row taken or "script_lN_times" its claims left); a refusal is the float of
// its reason.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("czhd")]
		static void RechargeShow(ScriptCall call)
		{
			WorldRechargeShow show = call.World.rechargeShow;
			if (call.Param == "100")
			{
				List<string> tabs = new List<string>();
				foreach (WorldRechargeTab t in show.tabs)
					tabs.Add(t.name + "|" + t.id);
				call.Icon(0, show.title + "$" + string.Join("#", tabs) + "?");
				return;
			}
			int id;
			int.TryParse(call.Param, out id);
			WorldRechargeTab tab = show.tabs.Find(t => t.id == id);
			if (tab == null)
			{
				call.Session.SystemMsg("没有这个活动", 100);
				return;
			}
			List<string> rows = new List<string>();
			List<int> types = new List<int>();
			foreach (WorldRechargeRow r in tab.rows)
			{
				List<string> items = new List<string>();
				foreach (WorldReward i in r.items)
				{
					items.Add(i.type + "&" + i.count);
					types.Add(i.type);
				}
				rows.Add(r.title + "*" + string.Join("|", items));
			}
			call.Session.SendItemDefs(types);
			call.Icon(1, tab.text + "\n已充值: " + call.Me.Recharged() / call.World.rechargeRate + "元$" + string.Join("#", rows) + "?");
		}

		[Script("czjl")]
		static void RechargeRewards(ScriptCall call)
		{
			bool days = call.Param == "0";
			WorldRechargeActivity a = call.World.rechargeActivities.Find(r => (r.type == 60 || r.type == 47) == days);
			if (a == null)
			{
				call.Session.SystemMsg("活动未开启", 100);
				return;
			}
			SendRechargeRows(call, a);
		}

		static void SendRechargeRows(ScriptCall call, WorldRechargeActivity a)
		{
			WorldCharacter c = call.Me;
			int rate = call.World.rechargeRate;
			List<string> rows = new List<string>();
			List<int> types = new List<int>();
			for (int i = 0; i < a.rows.Count; i++)
			{
				WorldRechargeRow r = a.rows[i];
				string key = a.type == 60 || a.type == 47 ? (i + 1).ToString() : "l" + (i + 1);
				int left = r.times - c.rechargeTaken.FindAll(t => t == a.script + ":" + key).Count;
				bool reached = RechargeReached(c, a, i), taken = left <= 0;
				List<string> items = new List<string>();
				foreach (WorldReward it in r.items)
				{
					items.Add(it.type + (a.type == 60 || a.type == 47 ? "*" : "x") + it.count);
					types.Add(it.type);
				}
				if (a.type == 60 || a.type == 47)
					rows.Add(string.Join("_", items) + "_" + (taken ? 5 : reached ? 4 : 2) + "_" + key);
				else if (a.type == 37)
					rows.Add((taken ? "O" : reached ? "E" : "N") + "_" + r.need + "#" + string.Join("_", items));
				else
					rows.Add(string.Join("_", items) + "#" + r.need / rate + "_" + a.script + "_" + key + "_" + (taken ? "O" : reached ? "E" : "N") + "_" + left);
			}
			call.Session.SendItemDefs(types);
			string msg;
			if (a.type == 60 || a.type == 47)
				msg = string.Join("#", rows) + "#?" + a.value / rate + "_" + a.seconds + "||" + a.script;
			else if (a.type == 37)
				msg = c.Recharged() + "_1:" + string.Join("@", rows) + "?";
			else
				msg = string.Join(";", rows) + "?";
			call.Icon(a.script, a.type, msg);
		}

		// 60 / 47: the row's day of recharging the activity's value; 37: the 元宝 recharged in all; 61: one recharge
		static bool RechargeReached(WorldCharacter c, WorldRechargeActivity a, int row)
		{
			if (a.type == 60 || a.type == 47)
				return c.RechargeDays(a.value) > row;
			if (a.type == 37)
				return c.Recharged() >= a.rows[row].need;
			return c.recharges.Exists(r => r.coin >= a.rows[row].need);
		}

		[Script("hfcz")]
		[Script("qtcz")]
		[Script("jfdh")]
		[Script("dbcz")]
		static void RechargeReward(ScriptCall call)
		{
			WorldCharacter c = call.Me;
			WorldRechargeActivity a = call.World.rechargeActivities.Find(r => r.script == call.Name);
			bool days = a != null && (a.type == 60 || a.type == 47);
			int row;
			int.TryParse(days ? call.Param : call.Param.TrimStart('l'), out row);
			row--;
			string key = call.Name + ":" + call.Param;
			string refused = null;
			if (a == null || row < 0 || row >= a.rows.Count || call.Param != (days ? "" : "l") + (row + 1))
				refused = "没有这个奖励";
			else if (c.rechargeTaken.FindAll(t => t == key).Count >= a.rows[row].times)
				refused = "已经领取过了";
			else if (!RechargeReached(c, a, row))
				refused = "充值金额不足";
			else if (!Give(call.Session, a.rows[row].items))
				refused = "背包已满";
			GameServerHost.Log(call.Name + " " + call.Param + ": " + (refused ?? "taken"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			c.rechargeTaken.Add(key);
			int left = a.rows[row].times - c.rechargeTaken.FindAll(t => t == key).Count;
			if (days)
				call.Icon(1, (row + 1) + "?");
			else if (left > 0)
				call.Icon(2, call.Name + "_" + call.Param + "_" + left + "?");
			else
				call.Icon(2, call.Param + "?");
		}
	}
}
