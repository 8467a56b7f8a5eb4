// Stand-in for the game server's world, lets the project's code run here: the recharge activities (the growth
// activity's tabs, script "czhd"; the recharge rewards, script "czjl": daily 60 "hfcz", 7-day 47 "qtcz", cumulative
// 37 "jfdh", single 61 "dbcz", their rows by the 元宝 recharged), each character's recharges (the SDK stand-in
// answers not paid, so none are added here) and the rows he took.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public WorldRechargeShow rechargeShow = new WorldRechargeShow();
		public List<WorldRechargeActivity> rechargeActivities = new List<WorldRechargeActivity>();
	}

	public class WorldRechargeShow
	{
		public string title = "";
		public List<WorldRechargeTab> tabs = new List<WorldRechargeTab>();
	}

	public class WorldRechargeTab
	{
		public int id;
		public string name = "", text = "";
		public List<WorldRechargeRow> rows = new List<WorldRechargeRow>();
	}

	public class WorldRechargeActivity
	{
		public int type;				// SevenDayCz's: 60, 47 rows of days; 37, 61 rows of amounts
		public string script = "";
		public int value;				// 60 / 47: the 元宝 a day's recharge needs
		public int seconds;				// left of the activity
		public List<WorldRechargeRow> rows = new List<WorldRechargeRow>();
	}

	public class WorldRechargeRow
	{
		public string title = "";
		public int need, times = 1;		// 37: 元宝 recharged in all, 61: 元宝 of one recharge; 61: claims a row allows
		public List<WorldReward> items = new List<WorldReward>();
	}

	public class WorldRecharge
	{
		public string day = "";			// "yyyy-MM-dd"
		public int coin;				// 元宝
	}

	public partial class WorldCharacter
	{
		public List<WorldRecharge> recharges = new List<WorldRecharge>();
		public List<string> rechargeTaken = new List<string>();		// "script:row" for each claim

		public int Recharged()
		{
			int all = 0;
			foreach (WorldRecharge r in recharges)
				all += r.coin;
			return all;
		}

		// the days on which he recharged at least coin 元宝
		public int RechargeDays(int coin)
		{
			Dictionary<string, int> days = new Dictionary<string, int>();
			foreach (WorldRecharge r in recharges)
				days[r.day] = (days.ContainsKey(r.day) ? days[r.day] : 0) + r.coin;
			int n = 0;
			foreach (int d in days.Values)
				if (d >= coin) n++;
			return n;
		}
	}
}
