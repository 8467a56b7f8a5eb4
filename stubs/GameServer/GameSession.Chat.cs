// Stand-in for the game server's chat, lets the project's code run here: a line is relayed to the players
// its channel reaches (normal: the same map; world and horn: everyone in the game; team: its members; private: the named
// character, or the "not online" answer) and sent back to its sender.
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		public const string NOT_ONLINE = "对方不在线";

		[Request(MessageType.CM_NORMAL_CHAT)]
		private void NormalChat(ByteArray msg)
		{
			string text = ChatText(msg);
			foreach (GameSession s in mHost.InGame())
				if (s != this && s.mChar.map == mChar.map)
					s.Send(ChatLine(MessageType.SM_NORMAL_CHAT, text));
			Send(ChatSent(MessageType.SM_NORMAL_CHAT_SENT, text));
		}

		[Request(MessageType.CM_WORLD_CHAT)]
		private void WorldChat(ByteArray msg)
		{
			ChatEveryone(MessageType.SM_WORLD_CHAT, ChatText(msg));
		}

		[Request(MessageType.CM_HORN_CHAT)]
		private void HornChat(ByteArray msg)
		{
			ChatEveryone(MessageType.SM_HORN_CHAT, ChatText(msg));
		}

		[Request(MessageType.CM_GROUP_CHAT)]
		private void GroupChat(ByteArray msg)
		{
			string text = ChatText(msg);
			WorldTeam t = World.TeamOf(mChar);
			GameServerHost.Log("GroupChat \"" + mChar.name + "\": " + (t == null ? "in no team" : text));
			if (t == null)
				return;
			foreach (GameSession s in mHost.InGame())
				if (s != this && t.members.Contains(s.mChar))
					s.Send(ChatLine(MessageType.SM_GROUP_CHAT, text));
			Send(ChatSent(MessageType.SM_GROUP_CHAT_SENT, text));
		}

		[Request(MessageType.CM_PRIVATE_CHAT)]
		private void PrivateChat(ByteArray msg)
		{
			string target = InterFrame.ReadRequestString(msg);
			string text = ChatText(msg);
			GameSession to = null;
			foreach (GameSession s in mHost.InGame())
				if (s.mChar.name == target)
					to = s;
			GameServerHost.Log("PrivateChat \"" + mChar.name + "\" -> \"" + target + "\": " + (to == null ? "not online" : text));
			if (to == null)
			{
				SystemMsg(NOT_ONLINE);
				return;
			}
			to.Send(ChatLine(MessageType.SM_PRIVATE_CHAT, text));
			InterPayload p = Msg(MessageType.SM_PRIVATE_CHAT_SENT);
			p.String(target);
			p.String(text);
			Send(p);
		}

		private void ChatEveryone(MessageType id, string text)
		{
			foreach (GameSession s in mHost.InGame())
				if (s != this)
					s.Send(ChatLine(id, text));
			Send(ChatSent(id + 1, text));
		}

		// the line; an item shown in it (its bag place after the line, the text holds ##place,name##) gets its
		// link after the line: its name, type, stats and quality as ChatMessage.ItmeFilter and Chat.TransformItemTip
		// read them
		private string ChatText(ByteArray msg)
		{
			string text = InterFrame.ReadRequestString(msg);
			int pos = msg.readInt();
			WorldItem it = mChar.items.Find(i => i.pos == pos);
			InterItemDef d = it == null ? null : World.FindItemDef(it.type, null);
			if (d == null)
				return text;
			InterItem i = World.ToItem(it);
			int[] stats = { i.mLuck, i.mDuraMax, i.mDuration, i.mItemFlags, i.mAddAC, i.mAddMAC, i.mAddDC, i.mAddMC, i.mAddSC,
				i.mProtect, i.mAddHp, i.mAddMp, i.mUpgradeCount, i.mStone1, i.mStone2, i.mStone3, i.mStone4, i.mStrongHp,
				i.mStrongMp, i.mStrongAc, i.mStrongAcMax, i.mStrongMac, i.mStrongMacMax, i.mStrongDc, i.mStrongDcMax,
				i.mStrongMc, i.mStrongMcMax, i.mStrongSc, i.mStrongScMax, (int)i.mComat_effectiveness };
			return text + "[url=event:local_tipitm_" + d.mName + "," + d.mTypeID + "," + string.Join(",", stats) + "," + d.mQuality + "]";
		}

		private ByteArray ChatLine(MessageType id, string text)
		{
			InterPayload p = Msg(id);
			p.String(mChar.name);
			p.String(text);
			p.Int(mChar.vip > 0 ? 1 : 0);
			return p.Buffer;
		}

		// a system message; lv's digits say where it shows (ChatMessage.ShowSystemMessage): 10 the chat's
		// system line, 100 a floating tip, 10000 the activity tip, 20 a war mail (flags 1-3)
		public void SystemMsg(string text, int lv = 10, int flags = 0)
		{
			Send(SystemMsgBuffer(text, lv, flags));
		}

		public static ByteArray SystemMsgBuffer(string text, int lv, int flags)
		{
			InterPayload p = Msg(MessageType.SM_SYSTEM_MSG);
			p.String(text);
			p.Int(lv);
			p.Int(flags);
			return p.Buffer;
		}

		// a system message to everyone in the game (the server's typed line say)
		public static void SystemMsgAll(GameServerHost host, string text, int lv, int flags)
		{
			GameServerHost.Log("system message lv " + lv + " flags " + flags + ": " + text);
			lock (host.mWorld)
			{
				foreach (GameSession s in host.InGame())
					s.SystemMsg(text, lv, flags);
			}
		}

		private static ByteArray ChatSent(MessageType id, string text)
		{
			InterPayload p = Msg(id);
			p.String(text);
			return p.Buffer;
		}
	}
}
