// Stand-in for the game server's scripts, lets the project's code run here: the daily sign-in panel's script
// "meiriqiandao": 100 the month's rows (talk 0: "days_days#day_name_type_count_param_state:..." with state
// y signed, k today's to sign, w not yet), 200 + n signing in the n-th time this month: once a day, the
// row's reward in the bag (talk 1: "n_days").
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("meiriqiandao")]
		static void SignIn(ScriptCall call)
		{
			int p;
			int.TryParse(call.Param, out p);
			World w = call.World;
			WorldCharacter c = call.Me;
			DateTime now = DateTime.Now;
			string today = now.ToString("yyyy-MM-dd"), month = now.ToString("yyyy-MM-");
			int days = c.signed.FindAll(d => d.StartsWith(month)).Count;
			bool signedToday = c.signed.Contains(today);
			if (p == 100)
			{
				List<string> rows = new List<string>();
				List<int> types = new List<int>();
				for (int i = 0; i < w.signIn.Count; i++)
				{
					WorldReward r = w.signIn[i];
					InterMsg.InterItemDef d = w.FindItemDef(r.type, null);
					string state = i < days ? "y" : (i == days && !signedToday ? "k" : "w");
					rows.Add((i + 1) + "_" + (d != null ? d.mName : r.type.ToString()) + "_" + r.type + "_" + r.count + "_" + (200 + i + 1) + "_" + state);
					types.Add(r.type);
				}
				call.Session.SendItemDefs(types);
				call.Icon(0, days + "_" + days + "#" + string.Join(":", rows));
				return;
			}
			int n = p - 200;
			string refused = null;
			if (signedToday)
				refused = "今天已经签到过了";
			else if (n != days + 1 || n > w.signIn.Count)
				refused = "没有可领取的签到奖励";
			else if (!w.BagFits(c, w.signIn[n - 1].type, w.signIn[n - 1].count))
				refused = "背包已满";
			GameServerHost.Log("meiriqiandao " + n + ": " + (refused ?? "signed"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			c.signed.Add(today);
			foreach (KeyValuePair<WorldItem, int> added in w.BagAdd(c, w.signIn[n - 1].type, w.signIn[n - 1].count))
				call.Session.Send(call.Session.ItemAdd(added.Key, added.Value));
			call.Icon(1, n + "_" + (days + 1));
		}
	}
}
