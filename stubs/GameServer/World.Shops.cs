// Stand-in for the game server's shops, lets the project's code run here: the 元宝 shop's pages (VcoinShopList's
// shop_id) and the npcs' shops of data/world.json, the goods as InterGoods, buying (the money of the goods'
// price type spent, the goods put in the bag) and the bag's free places.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public const int PRICE_GOLD = 0, PRICE_VCOIN = 1, PRICE_VCOIN_BIND = 2, PRICE_GOLD_BIND = 3;

		public int bagSize = 50;				// bag places 0 .. bagSize-1 (Equip.MaxEquipNum)
		public uint vcoinShopNpc = 90001;		// the 元宝 shop's npc: the mall and the portable shop buy from it
		public List<WorldShop> shops = new List<WorldShop>();

		// a page of the 元宝 shop (npc "") or an npc's shop
		public WorldShop FindShop(string npc, int page)
		{
			return shops.Find(s => s.npc == npc && s.page == page);
		}

		public List<InterGoods> ToGoods(WorldShop shop)
		{
			List<InterGoods> list = new List<InterGoods>();
			for (int i = 0; i < shop.goods.Count; i++)
			{
				WorldGoods g = shop.goods[i];
				list.Add(new InterGoods { type_id = g.type, good_id = i, pos = i, price = g.price, price_type = g.priceType, number = g.number, limit_param = g.limit });
			}
			return list;
		}

		// the money of this price type the character has
		public static int Money(WorldCharacter c, int priceType)
		{
			switch (priceType)
			{
				case PRICE_GOLD: return c.gold;
				case PRICE_VCOIN: return c.vcoin;
				case PRICE_VCOIN_BIND: return c.vcoinBind;
				case PRICE_GOLD_BIND: return c.goldBind;
			}
			return 0;
		}

		public static void Spend(WorldCharacter c, int priceType, int amount)
		{
			switch (priceType)
			{
				case PRICE_GOLD: c.gold -= amount; break;
				case PRICE_VCOIN: c.vcoin -= amount; break;
				case PRICE_VCOIN_BIND: c.vcoinBind -= amount; break;
				case PRICE_GOLD_BIND: c.goldBind -= amount; break;
			}
		}

		// how many of this item one bag place holds
		public int StackSize(int type)
		{
			InterItemDef d = FindItemDef(type, null);
			return d == null || d.ZipNumber < 1 ? 1 : d.ZipNumber;
		}

		// whether count items of this type fit in the bag (on the stacks of its kind, then on free places)
		public bool BagFits(WorldCharacter c, int type, int count)
		{
			int stack = StackSize(type);
			int room = 0;
			foreach (WorldItem it in c.items)
			{
				if (it.pos >= 0 && it.pos < bagSize && it.type == type && it.count < stack)
					room += stack - it.count;
			}
			room += FreeBagPlaces(c) * stack;
			return room >= count;
		}

		public int FreeBagPlaces(WorldCharacter c)
		{
			int used = c.items.FindAll(i => i.pos >= 0 && i.pos < bagSize).Count;
			return bagSize - used;
		}

		// puts count items of this type in the bag: onto the stacks of its kind, then on the first free places;
		// answers the places changed with the count each gained (check BagFits first)
		public List<KeyValuePair<WorldItem, int>> BagAdd(WorldCharacter c, int type, int count)
		{
			List<KeyValuePair<WorldItem, int>> changed = new List<KeyValuePair<WorldItem, int>>();
			int stack = StackSize(type);
			foreach (WorldItem it in c.items)
			{
				if (count == 0)
					break;
				if (it.pos < 0 || it.pos >= bagSize || it.type != type || it.count >= stack)
					continue;
				int n = System.Math.Min(count, stack - it.count);
				it.count += n;
				count -= n;
				changed.Add(new KeyValuePair<WorldItem, int>(it, n));
			}
			for (int pos = 0; pos < bagSize && count > 0; pos++)
			{
				if (c.items.Exists(i => i.pos == pos))
					continue;
				int n = System.Math.Min(count, stack);
				WorldItem it = new WorldItem { pos = pos, type = type, count = n };
				c.items.Add(it);
				count -= n;
				changed.Add(new KeyValuePair<WorldItem, int>(it, n));
			}
			return changed;
		}

		// the places Mall.ShowRepairPanel repairs: the worn equipment's and the bag's
		static readonly int[] sRepairPlaces = { -4, -6, -8, -10, -11, -12, -13, -14, -16, -18, -20, -22, -62 };

		// the gold repairing the worn items takes, as the mall's repair panel counts it; the items it repairs
		public int RepairCost(WorldCharacter c, List<WorldItem> worn)
		{
			int cost = 0;
			foreach (WorldItem it in c.items)
			{
				InterItemDef d = FindItemDef(it.type, null);
				if (d == null || d.mDurationMax <= 0 || it.dura < 0 || it.dura >= d.mDurationMax)
					continue;
				if (System.Array.IndexOf(sRepairPlaces, it.pos) < 0 && (it.pos < 0 || it.pos >= 100))
					continue;
				int used = d.mPrice / 3 * it.dura / d.mDurationMax;
				if (used <= 0)
					cost += d.mPrice / 3;
				else if (it.dura > 0)
					cost += (int)System.Math.Round((float)used * (d.mDurationMax - it.dura) / it.dura, System.MidpointRounding.ToEven);
				worn.Add(it);
			}
			return cost;
		}

		// how many of this item the bag holds
		public int BagCount(WorldCharacter c, int type)
		{
			int n = 0;
			foreach (WorldItem it in c.items)
				if (it.pos >= 0 && it.pos < bagSize && it.type == type)
					n += it.count;
			return n;
		}

		// takes count items of this type from the bag (check BagCount first); answers the places changed (a
		// place emptied keeps its item with count 0, out of the character's items)
		public List<WorldItem> BagTake(WorldCharacter c, int type, int count)
		{
			List<WorldItem> changed = new List<WorldItem>();
			foreach (WorldItem it in c.items.FindAll(i => i.pos >= 0 && i.pos < bagSize && i.type == type))
			{
				if (count == 0)
					break;
				int n = System.Math.Min(count, it.count);
				it.count -= n;
				count -= n;
				if (it.count == 0)
					c.items.Remove(it);
				changed.Add(it);
			}
			return changed;
		}
	}

	public partial class WorldItem
	{
		public int dura = -1;		// its durability, -1 whole (its definition's mDurationMax)
	}

	public class WorldShop
	{
		public string npc = "";		// "" the 元宝 shop
		public int page;
		public List<WorldGoods> goods = new List<WorldGoods>();
	}

	public class WorldGoods
	{
		public int type, price, priceType, number = 99, limit;
	}
}
