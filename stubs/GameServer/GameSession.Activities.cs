// Stand-in for the game server's activities, lets the project's code run here: after entering the game the
// online gift's count down (the next row not yet due), the liveness points, the open activities (their window
// ids), then each one's count, running; an activity started or ended (the server's typed line "activity")
// told to everyone in the game.
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		public const int ONLINE_GIFT = 112;		// the online gift's activity (ActivityController's 在线奖励)

		public ByteArray[] ActivityList()
		{
			World w = mHost.mWorld;
			List<ByteArray> msgs = new List<ByteArray>();
			int due = OnlineGiftDue();
			if (due > 0)
				msgs.Add(CountDown(ONLINE_GIFT, due));
			int sale = GameScripts.BlackMarketLeft(w);	// the black market's sale (私货)
			if (sale > 0)
				msgs.Add(CountDown(GameScripts.BLACK_MARKET, sale));
			msgs.Add(Liveness(0, string.Empty));
			msgs.Add(ActivityWindows(w));
			foreach (WorldActivity a in w.activities)
				msgs.Add(ActivityFlag(a.window, a.count * 10));	// UIMsgReceive.GUILD: count * 10 + 0 running
			return msgs.ToArray();
		}

		// an activity's count down: seconds until it is due
		public ByteArray CountDown(int id, int seconds)
		{
			InterPayload p = Msg(MessageType.SM_COUNTDOWN);
			p.Int(id);
			p.Int(seconds);
			return p.Buffer;
		}

		// the liveness points; added, with what added them
		public ByteArray Liveness(int added, string what)
		{
			InterPayload p = Msg(MessageType.SM_LIVENESS);
			p.Int(mChar.liveness);
			p.Int(added);
			p.Int(mHost.mWorld.livenessMax);
			p.String(what);
			return p.Buffer;
		}

		// seconds online, this time and before
		public int OnlineSeconds()
		{
			return mChar.online + (int)(DateTime.UtcNow - mEnteredAt).TotalSeconds;
		}

		// seconds until the online gift's next row not taken is due (0: one is due, or none is left)
		public int OnlineGiftDue()
		{
			List<WorldOnlineGift> rows = mHost.mWorld.onlineGift;
			for (int i = 0; i < rows.Count; i++)
				if (!mChar.onlineTaken.Contains(i + 1))
					return Math.Max(0, rows[i].minutes * 60 - OnlineSeconds());
			return 0;
		}

		static ByteArray ActivityWindows(World w)
		{
			InterPayload p = Msg(MessageType.SM_ACTIVITY_LIST);
			p.Count(w.activities.Count);
			foreach (WorldActivity a in w.activities)
				p.Int(a.window);
			return p.Buffer;
		}

		static ByteArray ActivityFlag(int window, int flag)
		{
			InterPayload p = Msg(MessageType.SM_ACTIVITY_FLAG);
			p.Int(window);
			p.Int(flag);
			return p.Buffer;
		}

		// the server's typed line "activity WINDOW COUNT": the activity runs with that count (0: it ends)
		public static void SetActivity(GameServerHost host, int window, int count)
		{
			lock (host.mWorld)
			{
				World w = host.mWorld;
				WorldActivity a = w.activities.Find(x => x.window == window);
				GameServerHost.Log("activity " + window + ": " + (count > 0 ? "count " + count : a != null ? "ended" : "not running"));
				if (count <= 0 && a == null)
					return;
				if (count <= 0)
					w.activities.Remove(a);
				else if (a == null)
					w.activities.Add(new WorldActivity { window = window, count = count });
				else
					a.count = count;
				foreach (GameSession s in host.InGame())
					s.Send(ActivityFlag(window, count > 0 ? count * 10 : 1), ActivityWindows(w));
			}
		}
	}
}
