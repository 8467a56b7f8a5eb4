// Stand-in for the game server's VIP (会员), lets the project's code run here: the VIP time and the day's draw
// (GetVipinfo), the VIP card bought with 元宝 (ReqToBuyVip), the daily reward (ReqToDraw).
using System;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		public DateTime mEnteredAt;		// the character entered the game: the server's time at loading (mLoadtime)

		// the server's time at loading (the main character's mLoadtime, seconds since 1970): the client tells the VIP
		// end, the offline exp's deadline and the clock of the plays from it
		public int LoadTime()
		{
			return (int)new DateTimeOffset(mEnteredAt).ToUnixTimeSeconds();
		}

		// the VIP end (UIMsgReceive.VIPTIMELIMIT), seconds since 1970 as mLoadtime; 0 not a VIP
		int VipLimit()
		{
			return mChar.IsVip(DateTime.UtcNow) ? VipEnd(mChar) : 0;
		}

		static int VipEnd(WorldCharacter c)
		{
			return c.vipEnd > 0 ? (int)new DateTimeOffset(c.vipEnd, TimeSpan.Zero).ToUnixTimeSeconds() : 0;
		}

		ByteArray VipDraw()
		{
			InterPayload p = Msg(MessageType.SM_VIP_DRAW);
			p.Int(mChar.vipDrawn == DateTime.UtcNow.ToString("yyyy-MM-dd") ? 1 : 0);
			return p.Buffer;
		}

		// the VIP time (also with UpdateChinaLimit's answer: the left top's VIP mark from the entry on)
		ByteArray VipStamp()
		{
			InterPayload p = Msg(MessageType.SM_VIP_STAMP);
			p.Int(VipLimit());
			return p.Buffer;
		}

		[Request(MessageType.CM_GET_VIP_INFO)]
		private void GetVipinfo(ByteArray msg)
		{
			msg.readInt();
			GameServerHost.Log("GetVipinfo: " + VipLimit() + " s");
			Send(VipStamp(), VipDraw());
		}

		// the card: its price in 元宝, its days added to the VIP time left
		[Request(MessageType.CM_BUY_VIP)]
		private void ReqToBuyVip(ByteArray msg)
		{
			msg.readInt();
			WorldVipCard card = World.vipCard;
			if (mChar.vcoin < card.price)
			{
				GameServerHost.Log("ReqToBuyVip: refused, 元宝 " + mChar.vcoin + " < " + card.price);
				return;
			}
			mChar.vcoin -= card.price;
			long from = Math.Max(mChar.vipEnd, DateTime.UtcNow.Ticks);
			mChar.vipEnd = from + card.days * TimeSpan.TicksPerDay;
			mChar.vip = 1;
			InterPayload p = Msg(MessageType.SM_VIP_ONLINE);
			p.Int(VipLimit());
			GameServerHost.Log("ReqToBuyVip: " + card.days + " days, " + VipLimit() + " s");
			Send(MoneyUpdate(), p.Buffer);
		}

		// the day's reward, once a day while a VIP
		[Request(MessageType.CM_VIP_DRAW)]
		private void ReqToDraw(ByteArray msg)
		{
			string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
			if (!mChar.IsVip(DateTime.UtcNow) || mChar.vipDrawn == today)
			{
				GameServerHost.Log("ReqToDraw: refused, " + (mChar.vipDrawn == today ? "drawn today" : "not a VIP"));
				Send(VipDraw());
				return;
			}
			mChar.vipDrawn = today;
			mChar.vcoinBind += World.vipCard.drawVcoinBind;
			GameServerHost.Log("ReqToDraw: " + World.vipCard.drawVcoinBind + " bound 元宝");
			Send(MoneyUpdate(), VipDraw());
		}
	}
}
