// Stand-in for the game server's scripts, lets the project's code run here: the black market's script
// "marketer" (SiHuo.SetDate): "init" the offer "type_count_stock_price_oldPrice?"; "buy" spends the price in
// 元宝 and gives the goods, refused when sold out or short of 元宝. The sale's count down (activity 152,
// LittleMap.mSiHuoTime) goes with the open activities after entering.
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		public const int BLACK_MARKET = 152;	// the sale's count down (LittleMap's)

		// seconds left of the sale (0: none running)
		public static int BlackMarketLeft(World w)
		{
			WorldBlackMarket m = w.blackMarket;
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			if (m.seconds <= 0)
				return 0;
			if (m.ends == 0)
				m.ends = now + m.seconds;
			return (int)Math.Max(0, m.ends - now);
		}

		[Script("marketer")]
		static void BlackMarket(ScriptCall call)
		{
			WorldBlackMarket m = call.World.blackMarket;
			WorldCharacter c = call.Me;
			if (BlackMarketLeft(call.World) <= 0)
				return;
			if (call.Param == "init")
			{
				call.Session.SendItemDefs(new List<int> { m.type });
				call.Icon(0, m.type + "_" + m.count + "_" + m.stock + "_" + m.price + "_" + m.oldPrice + "?");
				return;
			}
			if (call.Param != "buy")
				return;
			string refused = null;
			if (m.stock <= 0)
				refused = "商品已售完";
			else if (c.vcoin < m.price)
				refused = "您当前元宝不足，请充值！";
			else if (!call.World.BagFits(c, m.type, m.count))
				refused = "背包已满";
			GameServerHost.Log("marketer buy: " + (refused ?? "sold, " + (m.stock - 1) + " left"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			m.stock--;
			c.vcoin -= m.price;
			call.Session.Send(call.Session.MoneyUpdate());
			foreach (KeyValuePair<WorldItem, int> added in call.World.BagAdd(c, m.type, m.count))
				call.Session.Send(call.Session.ItemAdd(added.Key, added.Value));
		}
	}
}
