// Stand-in for the game server's shops, lets the project's code run here: the 元宝 shop's pages
// (VcoinShopList), buying from it or from an npc's shop on the character's map (NpcBuy: the money spent on
// the server, the goods put in the bag; refused with the mall's tip) and the updates of the bag and the money they send; the portable
// shop's buy page is the 元宝 shop's first page (flags 1: "bagshop").
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		const int PORTABLE_SHOP = 1;		// VcoinShopList's flags from the portable shop: its buy page ("bagshop")
		// a refused buy's tip as the mall shows it (Mall.cs), by the goods' price type
		static readonly string[] MONEY_TIPS = { "金币不足，购买失败！", "您当前元宝不足，请充值！", "您当前绑定元宝不足，请充值！", "绑定金币不足，购买失败！" };

		// VcoinShopList(shop_id, flags): the page's goods, their item definitions first (the mall reads them)
		[Request(MessageType.CM_VCOIN_SHOP_LIST)]
		private void VcoinShopList(ByteArray msg)
		{
			int page = msg.readInt();
			int flags = msg.readInt();
			WorldShop shop = World.FindShop("", page);
			GameServerHost.Log("VcoinShopList " + page + " flags " + flags + ": " + (shop == null ? "no such page" : shop.goods.Count + " goods"));
			if (shop != null)
				SendShop(MessageType.SM_VCOIN_SHOP_LIST, World.vcoinShopNpc, shop, flags == PORTABLE_SHOP ? "bagshop" : "");
		}

		public void SendShop(MessageType id, uint npc, WorldShop shop, string text)
		{
			List<ByteArray> msgs = new List<ByteArray>();
			HashSet<int> sent = new HashSet<int>();
			foreach (WorldGoods g in shop.goods)
			{
				InterItemDef d = World.FindItemDef(g.type, null);
				if (d != null && sent.Add(g.type))
					msgs.Add(ItemDesp(d));
			}
			InterPayload p = Msg(id);
			p.Uint(npc);
			p.Int(shop.page);
			p.String(text);
			p.List(World.ToGoods(shop), p.Goods);
			msgs.Add(p.Buffer);
			Send(msgs.ToArray());
		}

		// NpcBuy(npc, page, pos, good_id, type_id, num): the price in the goods' money, the goods in the bag
		[Request(MessageType.CM_NPC_BUY)]
		private void NpcBuy(ByteArray msg)
		{
			uint npc = msg.readUnsignedInt();
			int page = msg.readInt();
			int pos = msg.readInt();
			msg.readInt();	// good_id: the goods' place, as pos
			int type = msg.readInt();
			int num = msg.readInt();
			WorldNpc shopNpc = World.FindNpc(World.FindMap(mChar.map), npc);
			WorldShop shop = npc == World.vcoinShopNpc ? World.FindShop("", page) : shopNpc == null ? null : World.FindShop(shopNpc.name, page);
			WorldGoods g = shop == null || pos < 0 || pos >= shop.goods.Count ? null : shop.goods[pos];
			string refused = null, tip = null;
			if (g == null || g.type != type || num < 1 || num > g.number)
				refused = "no such goods";
			else if (World.Money(mChar, g.priceType) < g.price * num)
				tip = refused = MONEY_TIPS[g.priceType];
			else if (!World.BagFits(mChar, type, num))
				tip = refused = "背包已满";
			GameServerHost.Log("NpcBuy " + npc + " page " + page + " pos " + pos + " x" + num + ": " + (refused ?? "bought"));
			if (tip != null)
				SystemMsg(tip, 100);
			if (refused != null)
				return;
			World.Spend(mChar, g.priceType, g.price * num);
			List<ByteArray> msgs = new List<ByteArray>();
			msgs.Add(MoneyUpdate());
			foreach (KeyValuePair<WorldItem, int> added in World.BagAdd(mChar, type, num))
				msgs.Add(ItemAdd(added.Key, added.Value));
			Send(msgs.ToArray());
			GameScripts.WingPrice(this);
		}

		// NpcRepair(npc, pos, type, flags 4: all): the worn items whole again for the gold they take
		[Request(MessageType.CM_NPC_REPAIR)]
		private void NpcRepair(ByteArray msg)
		{
			uint npc = msg.readUnsignedInt();
			msg.readInt();
			msg.readInt();
			int flags = msg.readInt();
			List<WorldItem> worn = new List<WorldItem>();
			int cost = World.RepairCost(mChar, worn);
			string refused = World.FindNpc(World.FindMap(mChar.map), npc) == null && npc != World.vcoinShopNpc ? "no such npc here"
				: worn.Count == 0 ? "nothing to repair" : mChar.gold < cost ? "gold " + mChar.gold + " < " + cost : null;
			GameServerHost.Log("NpcRepair " + npc + " flags " + flags + ": " + (refused ?? worn.Count + " items for " + cost + " gold"));
			if (refused != null)
				return;
			mChar.gold -= cost;
			foreach (WorldItem it in worn)
				it.dura = -1;
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (WorldItem it in worn)
				msgs.Add(ItemAdd(it, 0));
			msgs.Add(MoneyUpdate());
			Send(msgs.ToArray());
		}

		// the definitions of these items, for the panels that show them before the bag holds them
		public void SendItemDefs(IEnumerable<int> types)
		{
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (int type in new HashSet<int>(types))
			{
				InterItemDef d = World.FindItemDef(type, null);
				if (d != null)
					msgs.Add(ItemDesp(d));
			}
			if (msgs.Count > 0)
				Send(msgs.ToArray());
		}

		// the bag's places as they are now (count 0: emptied)
		public void SendItems(IEnumerable<WorldItem> changed)
		{
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (WorldItem it in changed)
				msgs.Add(ItemAdd(it, 0));
			Send(msgs.ToArray());
		}

		// the main character's money as it is now
		public ByteArray MoneyUpdate()
		{
			InterPayload p = Msg(MessageType.SM_MONEY_UPDATE);
			p.Int(mChar.gold);
			p.Int(mChar.goldBind);
			p.Int(mChar.vcoin);
			p.Int(mChar.vcoinBind);
			return p.Buffer;
		}

		// an item of the bag as it is now; shown: the count gained (the chat's "获得" line), 0 silent
		public ByteArray ItemAdd(WorldItem it, int shown)
		{
			InterPayload p = Msg(MessageType.SM_ITEM_ADD);
			p.Item(World.ToItem(it));
			p.Int(shown);
			return p.Buffer;
		}
	}
}
