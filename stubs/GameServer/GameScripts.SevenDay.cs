// Stand-in for the game server's scripts, lets the project's code run here: the 7-day login gift (SevenDay,
// "7daypanel") script "qrhl": 100 the seven days' rows (talk 0: "type*count,...#...?taken_next|" with taken the
// days claimed and next 1 when the next day can be claimed: one day's gift a day), 1001 claiming the next day
// (its items in the bag; talk 1: "day?"). A refusal is the float of its reason.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("qrhl")]
		static void SevenDayGift(ScriptCall call)
		{
			World w = call.World;
			WorldCharacter c = call.Me;
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			int taken = c.sevenDayTaken.Count;
			bool can = taken < w.sevenDay.Count && !c.sevenDayTaken.Contains(today);
			if (call.Param == "100")
			{
				List<string> rows = new List<string>();
				List<int> types = new List<int>();
				foreach (WorldDayGift d in w.sevenDay)
					rows.Add(Items(d.items, types));
				call.Session.SendItemDefs(types);
				call.Icon(0, string.Join("#", rows) + "?" + taken + "_" + (can ? 1 : 0) + "|");
				return;
			}
			string refused = null;
			if (call.Param != "1001")
				refused = "没有这个奖励";
			else if (taken >= w.sevenDay.Count)
				refused = "已经全部领取了";
			else if (!can)
				refused = "今天已经领取过了";
			else if (!Give(call.Session, w.sevenDay[taken].items))
				refused = "背包已满";
			GameServerHost.Log("qrhl " + (taken + 1) + ": " + (refused ?? "taken"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			c.sevenDayTaken.Add(today);
			call.Icon(1, (taken + 1) + "?");
		}
	}
}
