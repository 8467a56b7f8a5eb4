// Stand-in for the game server, lets the project's code run here: the forge's requests (神农坊). Each
// checks the world's state, changes it by the forge's plain rules (World.Forge: the stated success rate,
// stones and gold spent, the item's stats by its level's row), sends the changed items and money (SM_ITEM_ADD, an item of count 0 empties its place; SM_MONEY_UPDATE), then
// answers the panel as the "UpgradeSystem" / "FusionSystem" scripts do (ICON talks).
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private static readonly Random sForgeRandom = new Random();

		// UpgradeEquip(position, stone position, type): 2 the worn item's data, 0 its data at the level the
		// stone takes it to (and the gold), 1 strengthen with the stone
		[Request(MessageType.CM_UPGRADE_EQUIP)]
		private void UpgradeEquip(ByteArray msg)
		{
			int pos = msg.readInt();
			int stonePos = msg.readInt();
			int type = msg.readInt();
			WorldItem item = pos < 0 ? mChar.items.Find(i => i.pos == pos) : null;
			InterItemDef d = item == null ? null : World.FindItemDef(item.type, null);
			if (d == null)
			{
				GameServerHost.Log("UpgradeEquip " + pos + ": nothing worn there");
				return;
			}
			WorldItem stone = stonePos >= 0 ? mChar.items.Find(i => i.pos == stonePos) : null;
			int to = stone == null ? item.level + 1 : World.StoneLevel(stone.type);
			WorldStrengthen row = World.StrengthenAt(to);
			ScriptCall answer = new ScriptCall { Session = this, Name = "UpgradeSystem" };
			switch (type)
			{
				case 2:
					answer.Icon(GameScripts.FORGE_NEXT + 2, StrengthenData(d, item.level) + "?");
					break;
				case 0:
					if (row == null)
						answer.Icon(GameScripts.FORGE_NEXT + 0, StrengthenData(d, item.level) + ",0?");
					else
						answer.Icon(GameScripts.FORGE_NEXT + 0, StrengthenData(d, to) + "," + row.gold + "?");
					break;
				case 1:
					answer.Icon(GameScripts.FORGE_NEXT + 1, Strengthen(item, stone, to, row) + "?");
					break;
			}
		}

		// EquipPrayerUpgrade(position, type): refine the worn item, 0 for gold, 1 (祈灵) for 元宝; the new
		// attribute replaces the old one (SM_WASH_RESULT); 2: the item as it is now
		[Request(MessageType.CM_EQUIP_PRAYER_UPGRADE)]
		private void EquipPrayerUpgrade(ByteArray msg)
		{
			int pos = msg.readInt();
			int type = msg.readInt();
			WorldItem item = pos < 0 ? mChar.items.Find(i => i.pos == pos) : null;
			WorldRefine refine = World.forge.refine;
			if (item == null || World.FindItemDef(item.type, null) == null)
			{
				GameServerHost.Log("EquipPrayerUpgrade " + pos + ": nothing worn there");
				return;
			}
			if (type == 2)
			{
				Send(ItemAdd(item, 0));
				return;
			}
			if (type == 0 ? (long)mChar.gold + mChar.goldBind < refine.gold : (long)mChar.vcoin + mChar.vcoinBind < refine.vcoin)
			{
				GameServerHost.Log("EquipPrayerUpgrade " + pos + " type " + type + ": refused, too little money");
				SystemMsg(type == 0 ? "金币不足,无法洗炼!" : "元宝不足,无法祈灵!", 100);
				return;
			}
			if (type == 0)
				SpendGold(refine.gold);
			else
				SpendVcoin(refine.vcoin);
			int before = World.ItemPower(item);
			item.washFlags = sForgeRandom.Next(refine.max.Count);
			int max = refine.max[item.washFlags];
			item.washAdd = type == 0 ? 1 + sForgeRandom.Next(max) : (max + 1) / 2 + sForgeRandom.Next(max - (max + 1) / 2 + 1);
			GameServerHost.Log("EquipPrayerUpgrade " + pos + " type " + type + ": " + WorldRefine.Names[item.washFlags] + " " + item.washAdd);
			InterPayload p = Msg(MessageType.SM_WASH_RESULT);
			p.String(WorldRefine.Names[item.washFlags]);
			p.Int(item.washAdd);
			Send(MoneyUpdate(), p.Buffer, MainPower(World.ItemPower(item) - before));
		}

		// ExtractUpgradeStone(position, lucky item's position, lucky item to buy for 元宝): strip an item above
		// +3 (worn or in the bag) by the level's rate, for the level's cost; stripped, it is +0 and the bag
		// has the advanced stone of its level
		[Request(MessageType.CM_EXTRACT_UPGRADE_STONE)]
		private void ExtractUpgradeStone(ByteArray msg)
		{
			int pos = msg.readInt();
			int luckPos = msg.readInt();
			int buy = msg.readInt();
			WorldStrip strip = World.forge.strip;
			WorldItem item = pos < 50 ? mChar.items.Find(i => i.pos == pos) : null;
			WorldItem luck = luckPos >= 0 && luckPos < 50 ? mChar.items.Find(i => i.pos == luckPos) : null;
			InterItemDef luckDef = World.FindItemDef(luck != null ? luck.type : buy, null);
			int level = item == null ? 0 : item.level;
			int cost = level > 3 && level <= strip.costs.Count ? strip.costs[level - 1] : 0;
			string refused = null;
			if (item == null || World.FindItemDef(item.type, null) == null || level <= 3 || level > strip.rates.Count)
				refused = "该装备不能剥离!";
			else if (strip.costType == 1 ? (long)mChar.gold + mChar.goldBind < cost : (long)mChar.vcoin + mChar.vcoinBind < cost)
				refused = strip.costType == 1 ? "金币不足,无法剥离!" : "元宝不足,无法剥离!";
			else if (luck == null && buy != 0 && (luckDef == null || mChar.vcoin < luckDef.mPrice))
				refused = "元宝不足,无法购买幸运符!";
			else if (!World.BagFits(mChar, World.forge.advancedStoneType + level, 1))
				refused = "背包已满!";
			if (refused != null)
			{
				GameServerHost.Log("ExtractUpgradeStone " + pos + ": refused, " + refused);
				SystemMsg(refused, 100);
				return;
			}
			List<ByteArray> msgs = new List<ByteArray>();
			int before = World.ItemPower(item);
			if (strip.costType == 1)
				SpendGold(cost);
			else
				SpendVcoin(cost);
			int rate = strip.rates[level - 1];
			if (luck != null || buy != 0)
			{
				rate += luckDef.mLuck;
				if (luck == null)
					mChar.vcoin -= luckDef.mPrice;
				else
				{
					luck.count--;
					if (luck.count <= 0)
						mChar.items.Remove(luck);
					msgs.Add(ItemAdd(luck, 0));
				}
			}
			bool done = sForgeRandom.Next(100) < rate;
			if (done)
			{
				item.level = 0;
				msgs.Add(ItemAdd(item, 0));
				foreach (KeyValuePair<WorldItem, int> added in World.BagAdd(mChar, World.forge.advancedStoneType + level, 1))
					msgs.Add(ItemAdd(added.Key, added.Value));
			}
			GameServerHost.Log("ExtractUpgradeStone " + pos + " +" + level + " at " + rate + "%: " + (done ? "stripped" : "failed"));
			msgs.Add(MoneyUpdate());
			msgs.Add(MainPower(item.pos < 0 ? World.ItemPower(item) - before : 0));
			Send(msgs.ToArray());
			new ScriptCall { Session = this, Name = "UpgradeSystem" }.Icon(GameScripts.FORGE_STRIP_RESULT, done ? "10?" : "11?");
		}

		// DoGemStoneInlay(the bag positions of the gems for the four holes, or int.MaxValue; the item's position):
		// each gem leaves the bag into its hole (the gem it replaces goes back to the bag)
		[Request(MessageType.CM_GEM_INLAY)]
		private void DoGemStoneInlay(ByteArray msg)
		{
			int[] gemPos = { msg.readInt(), msg.readInt(), msg.readInt(), msg.readInt() };
			int pos = msg.readInt();
			WorldItem item = pos < 50 ? mChar.items.Find(i => i.pos == pos) : null;
			InterItemDef d = item == null ? null : World.FindItemDef(item.type, null);
			string refused = d == null ? "no item at " + pos : null;
			WorldItem[] gems = new WorldItem[4];
			for (int h = 0; h < 4 && refused == null; h++)
			{
				if (gemPos[h] == int.MaxValue)
					continue;
				gems[h] = gemPos[h] >= 0 && gemPos[h] < 50 ? mChar.items.Find(i => i.pos == gemPos[h]) : null;
				InterItemDef gem = gems[h] == null ? null : World.FindItemDef(gems[h].type, null);
				if (gem == null || !World.GemFits(d, h, gem) || gems[h].count < Array.FindAll(gems, g => g == gems[h]).Length)
					refused = "hole " + h + " does not take the gem at " + gemPos[h];
			}
			if (refused != null)
			{
				GameServerHost.Log("DoGemStoneInlay: refused, " + refused);
				SystemMsg("宝石与宝石孔不符!", 100);
				return;
			}
			List<ByteArray> msgs = new List<ByteArray>();
			int before = World.ItemPower(item);
			for (int h = 0; h < 4; h++)
			{
				if (gems[h] == null)
					continue;
				int old = item.gems[h];
				item.gems[h] = gems[h].type;
				gems[h].count--;
				if (gems[h].count <= 0)
					mChar.items.Remove(gems[h]);
				msgs.Add(ItemAdd(gems[h], 0));
				if (old != 0)
					foreach (KeyValuePair<WorldItem, int> back in World.BagAdd(mChar, old, 1))
						msgs.Add(ItemAdd(back.Key, back.Value));
				GameServerHost.Log("DoGemStoneInlay " + pos + " hole " + h + ": " + item.gems[h]);
			}
			msgs.Insert(0, ItemAdd(item, 0));
			msgs.Add(MainPower(item.pos < 0 ? World.ItemPower(item) - before : 0));
			Send(msgs.ToArray());
			new ScriptCall { Session = this, Name = "UpgradeSystem" }.Icon(GameScripts.FORGE_INLAY_RESULT, "10?");
		}

		// DoGemStoneFusion(the bag positions of the fused (a position once for each taken from it, or
		// int.MaxValue), the type made, the lucky item's position, a lucky item to buy): the fusion number of
		// one level's stone (feather, gem, war soul; the gem chips a level 1 gem) make one of the next level at the source's rate (its
		// mLuck) plus the lucky item's; failed, the fused are lost
		[Request(MessageType.CM_GEM_FUSION)]
		private void DoGemStoneFusion(ByteArray msg)
		{
			int[] from = { msg.readInt(), msg.readInt(), msg.readInt(), msg.readInt() };
			int made = msg.readInt();
			int luckPos = msg.readInt();
			int buy = msg.readInt();
			InterItemDef source = World.FindItemDef(World.FusionSource(made), null);
			WorldItem luck = luckPos >= 0 && luckPos < 50 ? mChar.items.Find(i => i.pos == luckPos) : null;
			InterItemDef luckDef = World.FindItemDef(luck != null ? luck.type : buy, null);
			Dictionary<WorldItem, int> taken = new Dictionary<WorldItem, int>();
			string refused = source == null || World.FindItemDef(made, null) == null || World.FusionNum(made) == 0 ? "nothing fuses into " + made : null;
			foreach (int p in from)
			{
				if (p == int.MaxValue || refused != null)
					continue;
				WorldItem it = p >= 0 && p < 50 ? mChar.items.Find(i => i.pos == p) : null;
				int n;
				taken.TryGetValue(it ?? new WorldItem(), out n);
				if (it == null || it.type != World.FusionSource(made) || it.count <= n)
					refused = "no " + World.FusionSource(made) + " at " + p;
				else
					taken[it] = n + 1;
			}
			int count = 0;
			foreach (int n in taken.Values)
				count += n;
			if (refused == null && count != World.FusionNum(made))
				refused = count + " fused, " + World.FusionNum(made) + " needed";
			else if (refused == null && luck == null && buy != 0 && (luckDef == null || mChar.vcoin < luckDef.mPrice))
				refused = "元宝不足,无法购买幸运符!";
			else if (refused == null && !World.BagFits(mChar, made, 1))
				refused = "背包已满!";
			if (refused != null)
			{
				GameServerHost.Log("DoGemStoneFusion " + made + ": refused, " + refused);
				SystemMsg("合成失败: 材料不足!", 100);
				return;
			}
			List<ByteArray> msgs = new List<ByteArray>();
			int rate = source.mLuck;
			if (luck != null || buy != 0)
			{
				rate += luckDef.mLuck;
				if (luck == null)
					mChar.vcoin -= luckDef.mPrice;
				else
					taken[luck] = (taken.ContainsKey(luck) ? taken[luck] : 0) + 1;
			}
			foreach (KeyValuePair<WorldItem, int> t in taken)
			{
				t.Key.count -= t.Value;
				if (t.Key.count <= 0)
					mChar.items.Remove(t.Key);
				msgs.Add(ItemAdd(t.Key, 0));
			}
			bool done = sForgeRandom.Next(100) < rate;
			if (done)
				foreach (KeyValuePair<WorldItem, int> added in World.BagAdd(mChar, made, 1))
					msgs.Add(ItemAdd(added.Key, added.Value));
			GameServerHost.Log("DoGemStoneFusion " + made + " at " + rate + "%: " + (done ? "made" : "failed"));
			msgs.Add(MoneyUpdate());
			Send(msgs.ToArray());
			new ScriptCall { Session = this, Name = "FusionSystem" }.Icon(GameScripts.FUSION_RESULT, done ? "1?" : "0?");
		}

		// the panel's stats of an item at a level: power, hp, attack, attack max, ac, ac max, mac, mac max
		private string StrengthenData(InterItemDef d, int level)
		{
			int[] st = World.ItemStats(d, level);
			return World.Power(st) + "," + string.Join(",", st);
		}

		// 1 strengthened, 0 failed (the stone and gold are spent), -1 refused (nothing changes)
		private int Strengthen(WorldItem item, WorldItem stone, int to, WorldStrengthen row)
		{
			string refused = null;
			bool advanced = stone != null && stone.type > World.forge.advancedStoneType;
			if (stone == null || row == null || (advanced ? to <= item.level : to != item.level + 1))
				refused = "no stone for level " + (item.level + 1);
			else if (mChar.reborn == 0 && mChar.level < row.needLevel)
				refused = "level " + mChar.level + " < " + row.needLevel;
			else if ((long)mChar.gold + mChar.goldBind < row.gold)
				refused = "gold " + ((long)mChar.gold + mChar.goldBind) + " < " + row.gold;
			if (refused != null)
			{
				GameServerHost.Log("UpgradeEquip " + item.pos + ": refused, " + refused);
				return -1;
			}
			SpendGold(row.gold);
			stone.count--;
			if (stone.count <= 0)
				mChar.items.Remove(stone);
			bool done = sForgeRandom.Next(100) < (advanced ? World.forge.advancedRate : row.rate);
			int before = World.ItemPower(item);
			if (done)
				item.level = to;
			GameServerHost.Log("UpgradeEquip " + item.pos + " with " + stone.type + ": " + (done ? "level " + to : "failed"));
			Send(ItemAdd(item, 0), ItemAdd(stone, 0), MoneyUpdate(), MainPower(World.ItemPower(item) - before));
			return done ? 1 : 0;
		}

		// bound gold first
		private void SpendGold(int gold)
		{
			int bound = Math.Min(gold, mChar.goldBind);
			mChar.goldBind -= bound;
			mChar.gold -= gold - bound;
		}

		// bound 元宝 first
		private void SpendVcoin(int vcoin)
		{
			int bound = Math.Min(vcoin, mChar.vcoinBind);
			mChar.vcoinBind -= bound;
			mChar.vcoin -= vcoin - bound;
		}
	}
}
