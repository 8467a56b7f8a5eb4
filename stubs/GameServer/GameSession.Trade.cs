// Stand-in for the game server, lets the project's code run here: the trade between two players (invite,
// agree, put in items, gold and 元宝, submit, close). The money put in leaves the bag at once and comes back
// when the trade is closed; when both sides have submitted the items and money change hands. Each change
// sends the trade (SM_TRADE) to both sides.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private const int TRADE_MAX_ITEMS = 5;		// Transaction: the trade bar's places

		[Request(MessageType.CM_TRADE_INVITE)]
		private void TradeInvite(ByteArray msg)
		{
			string name = InterFrame.ReadRequestString(msg);
			GameSession other = SessionOf(name);
			GameServerHost.Log("TradeInvite \"" + name + "\"" + (other == null ? ": not in the game" : ""));
			if (other == null || other == this)
			{
				SystemMsg("对方不在线", TIP);
				return;
			}
			World.InviteTrade(mChar, other.mChar);
			InterPayload p = Msg(MessageType.SM_TRADE_INVITE);
			p.String(mChar.name);
			other.Send(p);
		}

		[Request(MessageType.CM_AGREE_TRADE_INVITE)]
		private void AgreeTradeInvite(ByteArray msg)
		{
			string name = InterFrame.ReadRequestString(msg);
			GameSession other = SessionOf(name);
			WorldTrade t = other == null ? null : World.OpenTrade(other.mChar, mChar);
			GameServerHost.Log("AgreeTradeInvite \"" + name + "\": " + (t == null ? "no invitation" : "trading"));
			if (t != null)
				SendTrade(t);
		}

		[Request(MessageType.CM_TRADE_ADD_GAME_MONEY)]
		private void TradeAddGameMoney(ByteArray msg)
		{
			int val = msg.readInt();
			WorldTrade t = World.TradeOf(mChar);
			if (t == null || val < 0 || val > mChar.gold)
				return;
			mChar.gold -= val;
			t.Side(mChar).gold += val;
			Changed(t);
		}

		[Request(MessageType.CM_TRADE_ADD_VCOIN)]
		private void TradeAddVcoin(ByteArray msg)
		{
			int val = msg.readInt();
			WorldTrade t = World.TradeOf(mChar);
			if (t == null || val < 0 || val > mChar.vcoin)
				return;
			mChar.vcoin -= val;
			t.Side(mChar).vcoin += val;
			Changed(t);
		}

		[Request(MessageType.CM_TRADE_ADD_ITEM)]
		private void TradeAddItem(ByteArray msg)
		{
			int pos = msg.readInt();
			int type = msg.readInt();
			WorldTrade t = World.TradeOf(mChar);
			WorldItem it = mChar.ItemAt(pos);
			if (t == null || it == null || it.type != type || pos >= World.bagSize || t.Side(mChar).items.Contains(it) || t.Side(mChar).items.Count >= TRADE_MAX_ITEMS)
				return;
			t.Side(mChar).items.Add(it);
			Changed(t);
		}

		// both submitted: each side's items go to the other's free bag places, and the money
		[Request(MessageType.CM_TRADE_SUBMIT)]
		private void TradeSubmit(ByteArray msg)
		{
			WorldTrade t = World.TradeOf(mChar);
			if (t == null)
				return;
			t.Side(mChar).submit = 1;
			if (t.Other(mChar).submit == 0)
			{
				SendTrade(t);
				return;
			}
			foreach (WorldTradeSide s in t.sides)
			{
				if (World.FreeBagPlaces(t.Other(s.who).who) < t.Other(s.who).items.Count)
				{
					GameServerHost.Log("TradeSubmit: the bag of \"" + s.who.name + "\" is full");
					foreach (WorldTradeSide r in t.sides)
						r.submit = 0;
					SendTrade(t);
					return;
				}
			}
			Dictionary<WorldCharacter, List<ByteArray>> msgs = new Dictionary<WorldCharacter, List<ByteArray>>();
			foreach (WorldTradeSide s in t.sides)
				msgs[s.who] = new List<ByteArray>();
			foreach (WorldTradeSide s in t.sides)
			{
				WorldCharacter to = t.Other(s.who).who;
				foreach (WorldItem it in s.items)
				{
					msgs[s.who].Add(ItemAdd(new WorldItem { pos = it.pos, type = it.type, count = 0 }, 0));
					s.who.items.Remove(it);
					it.pos = World.FreeSlot(to, 0, World.bagSize);
					to.items.Add(it);
					msgs[to].Add(ItemAdd(it, it.count));
				}
				to.gold += s.gold;
				to.vcoin += s.vcoin;
			}
			GameServerHost.Log("Trade \"" + t.sides[0].who.name + "\" / \"" + t.sides[1].who.name + "\": done");
			World.EndTrade(t);
			foreach (WorldTradeSide s in t.sides)
			{
				GameSession ss = SessionOf(s.who.name);
				if (ss == null)
					continue;
				msgs[s.who].Add(ss.MoneyUpdate());
				msgs[s.who].Add(ss.NoTrade());
				ss.Send(msgs[s.who].ToArray());
			}
		}

		// closed by either side: what was put in goes back
		[Request(MessageType.CM_CLOSE_TRADE)]
		private void CloseTrade(ByteArray msg)
		{
			WorldTrade t = World.TradeOf(mChar);
			if (t == null)
				return;
			World.EndTrade(t);
			GameServerHost.Log("CloseTrade \"" + mChar.name + "\"");
			foreach (WorldTradeSide s in t.sides)
			{
				s.who.gold += s.gold;
				s.who.vcoin += s.vcoin;
				GameSession ss = SessionOf(s.who.name);
				if (ss != null)
					ss.Send(ss.MoneyUpdate(), ss.NoTrade());
			}
		}

		// an offer changed: the submits are undone, the money moved is shown
		private void Changed(WorldTrade t)
		{
			foreach (WorldTradeSide s in t.sides)
				s.submit = 0;
			Send(MoneyUpdate());
			SendTrade(t);
		}

		// the trade to both sides, as each sees it (the other's items' definitions first)
		private void SendTrade(WorldTrade t)
		{
			foreach (WorldTradeSide s in t.sides)
			{
				GameSession ss = SessionOf(s.who.name);
				if (ss == null)
					continue;
				WorldTradeSide o = t.Other(s.who);
				ss.SendItemDefs(o.items.ConvertAll(it => it.type));
				InterPayload p = Msg(MessageType.SM_TRADE);
				p.String(o.who.name);
				p.Int(o.who.level);
				p.Int(s.gold);
				p.Int(s.vcoin);
				p.Int(s.submit);
				p.Int(o.gold);
				p.Int(o.vcoin);
				p.Int(o.submit);
				p.List(o.items.ConvertAll(World.ToItem), p.Item);
				ss.Send(p);
			}
		}

		private ByteArray NoTrade()
		{
			InterPayload p = Msg(MessageType.SM_TRADE);
			p.String("");
			for (int i = 0; i < 7; i++)
				p.Int(0);
			p.Count(0);
			return p.Buffer;
		}
	}
}
