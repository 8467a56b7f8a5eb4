// Stand-in for the game server's answers to the HUD, lets the project's code run here: UpdateChinaLimit,
// the client's first request once in the game, is answered with the character's money (the left top's
// labels) and VIP time (its VIP mark), for an account under the anti-addiction limit the tip of its time played today; once the game's
// interface is up, the functions the character's level has opened (NEWFUNCTION_INFO flag 2) and the next one (flag 0); a level up
// sends those it opens (flag 1: the unlock animation; 坐骑系统 gives one without a mount the first star of the
// mounts) and the next (none left: flag 2 of the one previewed); the left top's offline tip while the offline exp ("lxgj") waits;
// the typed line that sets a character's level and exp.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		const int CHINA_LIMIT_MINUTES = 180;	// the earnings halve after 3 hours a day

		[Request(MessageType.CM_UPDATE_CHINA_LIMIT)]
		private void UpdateChinaLimit(ByteArray msg)
		{
			string id = InterFrame.ReadRequestString(msg);
			string name = InterFrame.ReadRequestString(msg);
			int type = msg.readInt();
			List<ByteArray> msgs = new List<ByteArray> { MoneyUpdate(), VipStamp() };
			string tip = null;
			if (mAccount.chinaLimit)
			{
				int played = mAccount.onlineMinutes;
				tip = played < CHINA_LIMIT_MINUTES
					? "您是防沉迷用户，今日已累计在线" + played + "分钟，累计在线满3小时后游戏收益减半"
					: "您今日已累计在线满3小时，进入疲劳游戏时间，游戏收益减半，请下线休息";
				InterPayload p = Msg(MessageType.SM_CHINA_LIMIT);
				p.String(tip);
				msgs.Add(p.Buffer);
			}
			if (mChar.logout > 0 && (mEnteredAt.Ticks - mChar.logout) / System.TimeSpan.TicksPerMinute >= World.offline.minMinutes)
				msgs.Add(OfflineTips(true));
			GameServerHost.Log("UpdateChinaLimit \"" + id + "\" \"" + name + "\" " + type + ": " + (tip ?? "no limit"));
			Send(msgs.ToArray());
		}

		// the game's interface is up (the loading closed, the map's loader there): the client's first request then is
		// the offline exp's "lxgj" 101 (UIMsgReceive.CheckOffLine, 2 s past its loading); the functions (their preview
		// loads the map's animations) and the invitations (their icon's count down runs on GamePanel) go now
		public void InterfaceUp()
		{
			Send(Functions().ToArray());
			SendInvites();
		}

		// the functions open at the character's level, then the one that opens next (its level and what it does)
		private List<ByteArray> Functions()
		{
			List<ByteArray> msgs = new List<ByteArray>();
			WorldFunction next = null;
			foreach (WorldFunction f in World.functions)
			{
				if (f.level <= mChar.level)
					msgs.Add(FunctionInfo(2, f.icon, f.icon + "已开启", f.detail));
				else if (next == null || f.level < next.level)
					next = f;
			}
			if (next != null)
				msgs.Add(FunctionInfo(0, next.icon, next.level + "级开启" + next.icon, next.detail));
			return msgs;
		}

		// a level up from the level from: the functions it opens, then the one that opens next
		public void FunctionsReached(int from)
		{
			List<ByteArray> msgs = new List<ByteArray>();
			WorldFunction next = null, last = null;
			foreach (WorldFunction f in World.functions)
			{
				if (f.level > from && f.level <= mChar.level)
				{
					GameServerHost.Log("level " + mChar.level + ": " + f.icon + " opens");
					msgs.Add(FunctionInfo(1, f.icon, f.icon + "已开启", f.detail));	// its unlock animation unlocks it
					if (f.icon == "坐骑系统" && mChar.mount == null)
					{
						mChar.mount = World.FirstMount();
						msgs.Add(GameScripts.MountMsg(World, mChar));
					}
					if (last == null || f.level < last.level)	// the lowest reached: the one the preview showed
						last = f;
				}
				else if (f.level > mChar.level && (next == null || f.level < next.level))
					next = f;
			}
			if (msgs.Count == 0)
				return;
			if (next != null)
				msgs.Add(FunctionInfo(0, next.icon, next.level + "级开启" + next.icon, next.detail));
			else	// none left to open: the one previewed opened (its flag 2 takes the preview away)
				msgs.Add(FunctionInfo(2, last.icon, last.icon + "已开启", last.detail));
			Send(msgs.ToArray());
		}

		// the server's typed line "level NAME LEVEL EXP EXPNEXT": the character's level and exp bar (the levels a
		// gain of exp then fills open their functions)
		public static void SetLevel(GameServerHost host, string name, int level, uint exp, uint expNext)
		{
			lock (host.mWorld)
			{
				WorldCharacter c = host.mWorld.FindCharacter(name);
				GameServerHost.Log("level \"" + name + "\": " + (c == null ? "no such character" : level + ", exp " + exp + "/" + expNext));
				if (c == null)
					return;
				c.level = level;
				c.exp = exp;
				c.expNext = expNext;
			}
		}

		// the left top's offline tip: the offline exp waits (true) or was taken
		public ByteArray OfflineTips(bool active)
		{
			InterPayload p = Msg(MessageType.SM_OFFLINE_TIPS);
			p.Int(active ? 1 : 0);
			return p.Buffer;
		}

		private ByteArray FunctionInfo(int flag, string icon, string msg, string detail)
		{
			InterPayload p = Msg(MessageType.SM_NEWFUNCTION_INFO);
			p.Int(flag);
			p.String(icon);
			p.String(msg);
			p.String(detail);
			return p.Buffer;
		}
	}
}
