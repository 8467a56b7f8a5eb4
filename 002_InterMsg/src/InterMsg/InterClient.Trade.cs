using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the trade between two players, read into the main character's mTrade* fields and
	// mDesTradeItems (Transaction.OpenTransactionPanel shows them)
	public partial class InterClient
	{
		// another player invites the main character to trade: his name
		private void netTradeInvite(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterClientEvent.Call_TRADE_INVITE(p.String(null));
		}

		// the trade as it stands: the other's name ("" no trade) and level, what each side puts in (gold,
		// 元宝, submitted) and the other's items
		private void netTrade(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterCharacter me = mMainCharacter;
			me.mTradeTarget = p.String(null);
			me.mTradeDesLevel = p.Int(0);
			me.mTradeGameMoney = p.Int(0);
			me.mTradeVcoin = p.Int(0);
			me.mTradeSubmit = p.Int(0);
			me.mTradeDesGameMoney = p.Int(0);
			me.mTradeDesVcoin = p.Int(0);
			me.mTradeDesSubmit = p.Int(0);
			List<InterItem> items = new List<InterItem>();
			p.List(items, p.Item);
			lock (me.mDesTradeItems)
			{
				me.mDesTradeItems.Clear();
				foreach (InterItem it in items)
					me.mDesTradeItems[it.mPosition] = it;
			}
			InterClientEvent.Call_RESPOND_TRADE();
		}
	}
}
