// Stand-in for the game server's scripts, lets the project's code run here: the offline exp "lxgj" (Offline):
// 101 (after entering) and 100 (the left top's tip) the panel when there is exp to take (talk 0:
// "offSeconds#deadline (the server's time: mLoadtime + seconds left);exp#expNext;exp1,0,next1,nextMax1,ups1#exp2,vcoin2,next2,nextMax2,ups2"), 1 taking
// it once, 2 taking it twice for 元宝; the exp (and the levels it fills) added to the character, a level filled
// told by its float.
using System;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("lxgj")]
		static void Offline(ScriptCall call)
		{
			int p;
			int.TryParse(call.Param, out p);
			if (p == 101)
				call.Session.InterfaceUp();
			WorldOffline o = call.World.offline;
			WorldCharacter c = call.Me;
			DateTime entered = call.Session.mEnteredAt;
			int off = c.logout > 0 ? (int)((entered.Ticks - c.logout) / TimeSpan.TicksPerSecond) : 0;
			int minutes = Math.Min(off / 60, o.maxMinutes);
			int left = o.keepSeconds - (int)(DateTime.UtcNow - entered).TotalSeconds;
			if (minutes < o.minMinutes || left <= 0)
			{
				GameServerHost.Log("lxgj " + p + ": no offline exp (" + minutes + " minutes, " + left + " s left)");
				return;
			}
			uint exp = (uint)(minutes * o.expPerMinute);
			int vcoin = (minutes + 59) / 60 * o.vcoinPerHour;
			if (p == 100 || p == 101)
			{
				call.Icon(0, minutes * 60 + "#" + (call.Session.LoadTime() + left) + ";" + c.exp + "#" + c.expNext + ";"
					+ exp + ",0," + Levels(c, exp) + "#" + exp * 2 + "," + vcoin + "," + Levels(c, exp * 2));
				return;
			}
			if (p != 1 && p != 2)
				return;
			if (p == 2)
			{
				if (c.vcoin < vcoin)
				{
					GameServerHost.Log("lxgj 2: refused, 元宝 " + c.vcoin + " < " + vcoin);
					call.Session.SystemMsg("您当前元宝不足，请充值！", 100);
					return;
				}
				c.vcoin -= vcoin;
				exp *= 2;
			}
			c.logout = 0;
			int level = c.level;
			World.AddExp(c, (int)exp);
			GameServerHost.Log("lxgj " + p + ": " + exp + " exp, level " + c.level + " exp " + c.exp);
			call.Session.Send(call.Session.MoneyUpdate(), call.Session.ExpUpdate((int)exp), call.Session.OfflineTips(false));
			call.Session.SystemMsg("获得离线经验" + exp, 100);
			call.Session.LevelReached(level);
		}

		// the server's typed line "logout NAME MINUTES": the character's last logout that long ago
		public static void SetLogout(GameServerHost host, string name, int minutes)
		{
			lock (host.mWorld)
			{
				WorldCharacter c = host.mWorld.FindCharacter(name);
				GameServerHost.Log("logout \"" + name + "\": " + (c == null ? "no such character" : minutes + " minutes ago"));
				if (c != null)
					c.logout = DateTime.UtcNow.AddMinutes(-minutes).Ticks;
			}
		}

		// where exp more leaves the bar: "exp,expMax,levels filled"
		static string Levels(WorldCharacter c, uint exp)
		{
			uint total = c.exp + exp, max = c.expNext > 0 ? c.expNext : 1;
			return total % max + "," + max + "," + total / max;
		}
	}
}
