// Stand-in for the game server, lets the project's code run here: the requests on the character's bag and worn
// equipment (use, wear, take off, move, sort, split, drop, destroy), answered with the items and amounts that
// changed (SM_ITEM_ADD / SM_ITEM_REMOVE / SM_HPMP_UPDATE / SM_MONEY_UPDATE).
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		// a potion raises HP / MP and its count falls; a piece of equipment is worn (the worn one goes to its slot)
		[Request(MessageType.CM_BAG_USE_ITEM)]
		private void BagUseItem(ByteArray msg)
		{
			int pos = msg.readInt();
			int type_id = msg.readInt();
			int count = msg.readInt();
			WorldItem it = mChar.ItemAt(pos);
			InterItemDef d = it == null || it.type != type_id ? null : World.FindItemDef(it.type, null);
			if (d == null || pos < World.BAG_FIRST || pos >= World.BAG_FIRST + World.bagSize)
			{
				GameServerHost.Log("BagUseItem " + pos + " " + type_id + ": no such item");
				return;
			}
			if (InterItemDef.IsEquipment(type_id))
			{
				Wear(it, d);
				return;
			}
			if (d.HPChange == 0 && d.MPChange == 0 && ItemUse(it, d))
				return;
			if (d.HPChange == 0 && d.MPChange == 0)
			{
				GameServerHost.Log("BagUseItem " + d.mName + ": nothing to use");
				return;
			}
			int n = Math.Max(1, Math.Min(count, it.count));
			mChar.hp = Math.Min(mChar.maxHp, mChar.hp + d.HPChange * n);
			mChar.mp = Math.Min(mChar.maxMp, mChar.mp + d.MPChange * n);
			it.count -= n;
			if (it.count <= 0)
				mChar.items.Remove(it);
			GameServerHost.Log("BagUseItem " + d.mName + " x" + n + ": hp " + mChar.hp + " mp " + mChar.mp);
			Send(HpMp(), ItemMsg(pos, 0));
		}

		private void Wear(WorldItem it, InterItemDef d)
		{
			int[] places = World.WornPlaces(d.mTypeID);
			string refused = places.Length == 0 ? "该物品无法穿戴!" : World.WearRefused(mChar, d);
			if (refused != null)
			{
				GameServerHost.Log("Wear " + d.mName + ": " + refused);
				SystemMsg(refused, 100);
				return;
			}
			int to = places[0];
			foreach (int p in places)
			{
				if (mChar.ItemAt(p) == null)
				{
					to = p;
					break;
				}
			}
			int from = it.pos;
			WorldItem old = mChar.ItemAt(to);
			if (old != null)
				old.pos = from;
			it.pos = to;
			// the combat power follows the pieces worn
			ByteArray power = MainPower(World.ItemPower(it) - World.ItemPower(old));
			GameServerHost.Log("Wear " + d.mName + " at " + to + ": power " + mChar.power);
			Send(ItemMsg(from, 0), ItemMsg(to, 0), power);
		}

		// SM_MAIN_POWER: the combat power after a change of the worn items
		private ByteArray MainPower(int change)
		{
			mChar.power += change;
			InterPayload p = Msg(MessageType.SM_MAIN_POWER);
			p.Int(mChar.power);
			return p.Buffer;
		}

		// the worn piece goes to the first empty slot of the bag
		[Request(MessageType.CM_UNDRESS_ITEM)]
		private void UndressItem(ByteArray msg)
		{
			int pos = msg.readInt();
			WorldItem it = mChar.ItemAt(pos);
			int to = World.FreeSlot(mChar, World.BAG_FIRST, World.bagSize);
			if (it == null || pos >= 0 || to < 0)
			{
				GameServerHost.Log("UndressItem " + pos + ": refused");
				if (it != null && to < 0)
					SystemMsg("背包已满", 100);
				return;
			}
			it.pos = to;
			GameServerHost.Log("UndressItem " + pos + " -> " + to);
			Send(ItemMsg(pos, 0), ItemMsg(to, 0), MainPower(-World.ItemPower(it)));
		}

		// moves an item to another position of the bag, the depot or the treasure depot (swaps with what is there)
		[Request(MessageType.CM_ITEM_POSITION_EXCHANGE)]
		private void ItemPositionExchange(ByteArray msg)
		{
			int from = msg.readInt();
			int to = msg.readInt();
			int size;
			WorldItem it = mChar.ItemAt(from);
			if (it == null || from == to || World.Store(mChar, from, out size) < 0 || World.Store(mChar, to, out size) < 0)
			{
				GameServerHost.Log("ItemPositionExchange " + from + " -> " + to + ": refused");
				return;
			}
			WorldItem other = mChar.ItemAt(to);
			if (other != null)
				other.pos = from;
			it.pos = to;
			GameServerHost.Log("ItemPositionExchange " + from + " -> " + to);
			Send(ItemMsg(from, 0), ItemMsg(to, 0));
		}

		// flags 2 the bag, 1 the depot, 3 the treasure depot: stacks joined, items in order of their type
		[Request(MessageType.CM_SORT_ITEM)]
		private void SortItem(ByteArray msg)
		{
			int flags = msg.readInt();
			int first = flags == 1 ? World.DEPOT_FIRST : flags == 3 ? World.TREASURE_FIRST : World.BAG_FIRST;
			int size;
			World.Store(mChar, first, out size);
			List<WorldItem> store = mChar.items.FindAll(i => i.pos >= first && i.pos < first + size);
			HashSet<int> before = new HashSet<int>(store.ConvertAll(i => i.pos));
			store.Sort((a, b) => a.type != b.type ? a.type.CompareTo(b.type) : a.pos.CompareTo(b.pos));
			List<WorldItem> sorted = new List<WorldItem>();
			foreach (WorldItem it in store)
			{
				InterItemDef d = World.FindItemDef(it.type, null);
				WorldItem last = sorted.Count == 0 ? null : sorted[sorted.Count - 1];
				int max = d == null ? 1 : Math.Max(1, d.ZipNumber);
				if (last != null && last.type == it.type && last.level == it.level && last.count < max)
				{
					int moved = Math.Min(max - last.count, it.count);
					last.count += moved;
					it.count -= moved;
				}
				if (it.count > 0)
					sorted.Add(it);
				else
					mChar.items.Remove(it);
			}
			List<ByteArray> msgs = new List<ByteArray>();
			for (int i = 0; i < sorted.Count; i++)
				sorted[i].pos = first + i;
			before.UnionWith(sorted.ConvertAll(i => i.pos));
			foreach (int pos in before)
				msgs.Add(ItemMsg(pos, 0));
			Send(msgs.ToArray());
		}

		// count of the stack goes to the first empty slot of the bag
		[Request(MessageType.CM_DIVIDE_ITEM)]
		private void DivideItem(ByteArray msg)
		{
			int pos = msg.readInt();
			int count = msg.readInt();
			WorldItem it = mChar.ItemAt(pos);
			int to = World.FreeSlot(mChar, World.BAG_FIRST, World.bagSize);
			if (it == null || count < 1 || count >= it.count || to < 0)
			{
				GameServerHost.Log("DivideItem " + pos + " " + count + ": refused");
				SystemMsg(to < 0 ? "背包已满" : "拆分数量不正确", 100);
				return;
			}
			it.count -= count;
			mChar.items.Add(new WorldItem { pos = to, type = it.type, count = count, level = it.level });
			Send(ItemMsg(pos, 0), ItemMsg(to, 0));
		}

		// dropped on the ground or destroyed: gone from the bag
		[Request(MessageType.CM_DROP_ITEM)]
		[Request(MessageType.CM_DESTORY_ITEM)]
		private void DropItem(ByteArray msg)
		{
			int pos = msg.readInt();
			int type_id = msg.readInt();
			WorldItem it = mChar.ItemAt(pos);
			if (it == null || it.type != type_id)
			{
				GameServerHost.Log("DropItem " + pos + " " + type_id + ": no such item");
				return;
			}
			mChar.items.Remove(it);
			Send(ItemMsg(pos, 0));
		}

		// more places in the depot, for 元宝 (Equip: 200 a place)
		[Request(MessageType.CM_ADD_DEPOT_SLOT)]
		private void AddDepotSlot(ByteArray msg)
		{
			int n = msg.readInt();
			int price = n * World.depotSlotPrice;
			if (n < 1 || mChar.vcoin < price)
			{
				GameServerHost.Log("AddDepotSlot " + n + ": refused, 元宝 " + mChar.vcoin + " < " + price);
				SystemMsg("元宝不足,无法扩充仓库!", 100);
				return;
			}
			mChar.vcoin -= price;
			mChar.depotSlotAdd += n;
			InterPayload p = Msg(MessageType.SM_DEPOT_SLOT_ADD);
			p.Int(mChar.depotSlotAdd);
			GameServerHost.Log("AddDepotSlot " + n + ": " + World.DepotSize(mChar) + " places");
			Send(MoneyUpdate(), p.Buffer);
		}

		// NPCSell(npc, pos, type): one of the stack to a shop npc here (or the 元宝 shop's) for gold: a third of its
		// price, equipment by its durability, at least 1 (as Equip.SellPriceHander and the tip show it)
		[Request(MessageType.CM_NPC_SELL)]
		private void NpcSell(ByteArray msg)
		{
			uint npc = msg.readUnsignedInt();
			int pos = msg.readInt();
			int type = msg.readInt();
			WorldItem it = mChar.ItemAt(pos);
			if (!SellsTo(npc) || it == null || it.type != type || pos < World.BAG_FIRST || pos >= World.BAG_FIRST + World.bagSize)
			{
				GameServerHost.Log("NPCSell " + npc + " " + pos + " " + type + ": refused");
				return;
			}
			Sell(it, 1);
			Send(ItemMsg(pos, 0), MoneyUpdate());
		}

		// BatchNpcSell(npc, the bag's 50 places: the type sold there or 0): each whole stack (PortableShop.Sell)
		[Request(MessageType.CM_BATCH_NPC_SELL)]
		private void BatchNpcSell(ByteArray msg)
		{
			uint npc = msg.readUnsignedInt();
			List<ByteArray> msgs = new List<ByteArray>();
			for (int pos = World.BAG_FIRST; msg.length - msg.position >= 4; pos++)
			{
				int type = msg.readInt();
				WorldItem it = type == 0 ? null : mChar.ItemAt(pos);
				if (it == null || it.type != type || !SellsTo(npc))
					continue;
				Sell(it, it.count);
				msgs.Add(ItemMsg(pos, 0));
			}
			msgs.Add(MoneyUpdate());
			Send(msgs.ToArray());
		}

		private bool SellsTo(uint npc)
		{
			WorldNpc shopNpc = World.FindNpc(World.FindMap(mChar.map), npc);
			return npc == World.vcoinShopNpc || (shopNpc != null && World.FindShop(shopNpc.name, 0) != null);
		}

		private void Sell(WorldItem it, int n)
		{
			InterItemDef d = World.FindItemDef(it.type, null);
			InterItem i = World.ToItem(it);
			int price = d == null ? 0 : d.mPrice / 3;
			if (InterItemDef.IsEquipment(it.type) && i.mDuraMax > 0)
				price = price * i.mDuration / i.mDuraMax;
			price = Math.Max(1, price) * n;
			it.count -= n;
			if (it.count <= 0)
				mChar.items.Remove(it);
			mChar.gold += price;
			GameServerHost.Log("Sell " + (d == null ? it.type.ToString() : d.mName) + " x" + n + ": " + price + " gold, " + mChar.gold);
		}

		// GetFromTreasuresDepot(count, 0 all): the treasure depot's items into the bag's empty places while they last
		[Request(MessageType.CM_GET_FROM_TREASURES_DEPOT)]
		private void GetFromTreasuresDepot(ByteArray msg)
		{
			int count = msg.readInt();
			List<ByteArray> msgs = new List<ByteArray>();
			List<WorldItem> store = mChar.items.FindAll(i => i.pos >= World.TREASURE_FIRST && i.pos < World.TREASURE_FIRST + World.TREASURE_SIZE);
			store.Sort((a, b) => a.pos.CompareTo(b.pos));
			foreach (WorldItem it in store)
			{
				int to = World.FreeSlot(mChar, World.BAG_FIRST, World.bagSize);
				if (to < 0 || (count > 0 && msgs.Count / 2 >= count))
					break;
				int from = it.pos;
				it.pos = to;
				msgs.Add(ItemMsg(from, 0));
				msgs.Add(ItemMsg(to, 0));
			}
			if (store.Count > 0 && msgs.Count == 0)
				SystemMsg("背包已满,无法取出", 100);
			GameServerHost.Log("GetFromTreasuresDepot " + count + ": " + msgs.Count / 2 + " taken");
			Send(msgs.ToArray());
		}

		// RecoverEquipmentFromTreasuresDepot: the treasure depot's equipment sold back for gold, as to a shop
		[Request(MessageType.CM_RECOVER_TREASURES_EQUIPMENT)]
		private void RecoverEquipmentFromTreasuresDepot(ByteArray msg)
		{
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (WorldItem it in mChar.items.FindAll(i => i.pos >= World.TREASURE_FIRST && i.pos < World.TREASURE_FIRST + World.TREASURE_SIZE
				&& InterItemDef.IsEquipment(i.type)))
			{
				Sell(it, it.count);
				msgs.Add(ItemMsg(it.pos, 0));
			}
			msgs.Add(MoneyUpdate());
			Send(msgs.ToArray());
		}

		// PlayerTalk(seed, param): param names the script (the treasure depot's recycling)
		[Request(MessageType.CM_PLAYER_TALK)]
		private void PlayerTalk(ByteArray msg)
		{
			ScriptCall call = new ScriptCall { Session = this };
			call.Seed = msg.readInt();
			call.Name = InterFrame.ReadRequestString(msg);
			GameScripts.Run(call);
		}

		// ---- the answers ----

		// what is now at pos: the item, or the empty slot
		private ByteArray ItemMsg(int pos, int show_flags)
		{
			WorldItem it = mChar.ItemAt(pos);
			if (it == null)
			{
				InterPayload p = Msg(MessageType.SM_ITEM_REMOVE);
				p.Int(pos);
				return p.Buffer;
			}
			return ItemAdd(it, show_flags);
		}

		public ByteArray HpMp()
		{
			InterPayload p = Msg(MessageType.SM_HPMP_UPDATE);
			p.Int(mChar.hp);
			p.Int(mChar.maxHp);
			p.Int(mChar.mp);
			p.Int(mChar.maxMp);
			return p.Buffer;
		}
	}
}
