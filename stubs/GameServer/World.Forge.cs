// Stand-in for the game server's world, lets the project's code run here: the forge's rules (神农坊) from
// data/world.json's "forge": strengthening's table (per level: the character level needed, the gold, the
// success rate, and the item's additions at that level), the stones it takes, and what the forge keeps on
// an item (its strengthening level, the gems in its holes, its refined attribute); refining's costs and
// maxima.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public WorldForge forge = new WorldForge();

		// the strengthening level's row (1..), null for 0 or past the table
		public WorldStrengthen StrengthenAt(int level)
		{
			return level < 1 || level > forge.strengthen.Count ? null : forge.strengthen[level - 1];
		}

		// the stone that strengthens to level: 12000 + level, or an advanced one 13000 + level (2..) that takes
		// a lower item straight there; 0: not a strengthening stone
		public int StoneLevel(int type)
		{
			if (type > forge.stoneType && type <= forge.stoneType + forge.strengthen.Count)
				return type - forge.stoneType;
			if (type > forge.advancedStoneType + 1 && type <= forge.advancedStoneType + forge.strengthen.Count)
				return type - forge.advancedStoneType;
			return 0;
		}

		// the item's stats at a strengthening level: hp, attack, attack max, ac, ac max, mac, mac max
		// (the attack of the job the item is for)
		public int[] ItemStats(InterItemDef d, int level)
		{
			int[] st = new int[7];
			st[0] = d.mMaxHp;
			switch (AttackKind(d))
			{
				case JOB_WARRIOR: st[1] = d.mDC; st[2] = d.mDCMax; break;
				case JOB_TAOIST: st[1] = d.mSC; st[2] = d.mSCMax; break;
				default: st[1] = d.mMC; st[2] = d.mMCMax; break;
			}
			st[3] = d.mAC;
			st[4] = d.mACMax;
			st[5] = d.mMAC;
			st[6] = d.mMACMax;
			WorldStrengthen s = StrengthenAt(level);
			if (s != null)
			{
				st[0] += s.hp;
				st[1] += s.atk;
				st[2] += s.atkMax;
				st[3] += s.ac;
				st[4] += s.acMax;
				st[5] += s.mac;
				st[6] += s.macMax;
			}
			return st;
		}

		// the combat power of those stats
		public static int Power(int[] st)
		{
			return st[0] / 10 + st[1] + st[2] + st[3] + st[4] + st[5] + st[6];
		}

		// an item's combat power, the one rule (its tip's 战斗力, what wearing it adds): its stats at its
		// strengthening level, its gems' share of them (as its tip shows them) and its refined attribute
		public int ItemPower(WorldItem it)
		{
			InterItemDef d = it == null ? null : FindItemDef(it.type, null);
			if (d == null)
				return 0;
			int power = Power(ItemStats(d, it.level)) + (it.washFlags == 10 ? it.washAdd / 10 : it.washAdd);
			int[] min = { d.mMaxHp, d.mAC, d.mMAC, d.mDC, d.mMC, d.mSC }, max = { 0, d.mACMax, d.mMACMax, d.mDCMax, d.mMCMax, d.mSCMax };
			foreach (int gem in it.gems)
			{
				InterItemDef g = gem == 0 ? null : FindItemDef(gem, null);
				float v = g == null ? 0 : (g.mDurationMax - 1) / 1000f;
				int kind = g == null ? 0 : g.SubType % 10;
				if (v > 0 && kind < min.Length)
					power += kind == 0 ? (int)(min[0] * v) / 10 : (int)(min[kind] * v) + (int)(max[kind] * v);
			}
			return power;
		}

		// the job whose attack the item raises: the job it needs, else the attack its definition has
		private static int AttackKind(InterItemDef d)
		{
			if (d.mNeedType >= JOB_WARRIOR && d.mNeedType <= JOB_TAOIST)
				return d.mNeedType;
			if (d.mMC > 0 || d.mMCMax > 0)
				return JOB_WARRIOR + 1;
			if (d.mSC > 0 || d.mSCMax > 0)
				return JOB_TAOIST;
			return JOB_WARRIOR;
		}

		// how many of the level below fuse into this type: strengthening stones (+2..), feathers, gems (a level
		// 1 gem from the gem chips), war souls, as InterClient's fusion limits; 0 nothing fuses into it
		public int FusionNum(int made)
		{
			foreach (WorldFusion f in forge.fusion)
				if (made >= f.first && made < f.first + f.levels && (made > f.first || FusionSource(made) == GEM_CHIP))
					return f.num;
			return 0;
		}

		public const int GEM_CHIP = 139000;		// 宝石碎片 (HeCheng: the chips a level 1 gem is made of)

		// what fuses into made: the level below, the chips for a level 1 gem (130000 + type * 100)
		public static int FusionSource(int made)
		{
			return made / 10000 == 13 && made % 100 == 0 ? GEM_CHIP : made - 1;
		}

		// the gem type a hole of the item takes (its definition's mHoldType: a byte a hole, the type + 1; 100:
		// the type of an attribute the item has), -1 no hole
		public static int HoleType(InterItemDef d, int hole)
		{
			return ((d.mHoldType >> (hole * 8)) & 255) - 1;
		}

		// whether a gem fits the hole (the gem's type is its sub type % 10: 生命 物防 魔防 物攻 魔攻 道攻)
		public static bool GemFits(InterItemDef item, int hole, InterItemDef gem)
		{
			int type = HoleType(item, hole), kind = gem.SubType % 10;
			if (type < 0 || !InterItemDef.IsGemStone(gem.mTypeID) || gem.SubType == 0)
				return false;
			if (type != 100)
				return kind == type;
			int[] has = { item.mMaxHp, item.mACMax, item.mMACMax, item.mDCMax, item.mMCMax, item.mSCMax };
			return kind < has.Length && has[kind] > 0;
		}

		// what the forge keeps on an item, as the client's item carries it
		private void ForgeItem(WorldItem it, InterItemDef d, InterItem i)
		{
			i.mStone1 = it.gems[0];
			i.mStone2 = it.gems[1];
			i.mStone3 = it.gems[2];
			i.mStone4 = it.gems[3];
			i.mWashPrayAdd = it.washAdd;
			i.mWashPrayflags = it.washFlags;
			if (d == null)
				return;
			i.mSubType = d.SubType;		// 201: a lucky item
			i.mComat_effectiveness = ItemPower(it);
			WorldStrengthen s = StrengthenAt(it.level);
			if (s == null)
				return;
			i.mStrongHp = s.hp;
			i.mStrongAc = s.ac;
			i.mStrongAcMax = s.acMax;
			i.mStrongMac = s.mac;
			i.mStrongMacMax = s.macMax;
			switch (AttackKind(d))
			{
				case JOB_WARRIOR: i.mStrongDc = s.atk; i.mStrongDcMax = s.atkMax; break;
				case JOB_TAOIST: i.mStrongSc = s.atk; i.mStrongScMax = s.atkMax; break;
				default: i.mStrongMc = s.atk; i.mStrongMcMax = s.atkMax; break;
			}
		}
	}

	public class WorldForge
	{
		public int stoneType = 12000, advancedStoneType = 13000;
		public int advancedRate = 100;			// an advanced stone's success rate (%)
		public List<WorldStrengthen> strengthen = new List<WorldStrengthen>();	// levels 1..
		public WorldRefine refine = new WorldRefine();
		public WorldStrip strip = new WorldStrip();
		public List<WorldFusion> fusion = new List<WorldFusion>();
	}

	// synthesis: num of one level fuse into one of the next, for the types first .. first + levels - 1
	public class WorldFusion
	{
		public int first, levels, num;
	}

	// stripping (剥离): an item above +3 gives its level back as the advanced stone of that level (13000 +
	// level) and goes to +0; per level the success rate (%) and the cost (costType 1 gold, 2 元宝); the lucky
	// items the panel offers (each adds its mLuck %)
	public class WorldStrip
	{
		public List<int> rates = new List<int>(), costs = new List<int>(), lucks = new List<int>();
		public int costType = 1;
	}

	// refining (洗炼 for gold, 祈灵 for 元宝 with at least half the maximum): a random attribute of the 11
	// (InterItem.mWashPrayflags 0..10) at a random value up to its maximum
	public class WorldRefine
	{
		public static readonly string[] Names = { "最小物理攻击", "最大物理攻击", "最小魔法攻击", "最大魔法攻击", "最小道术攻击",
			"最大道术攻击", "最小物理防御", "最大物理防御", "最小魔法防御", "最大魔法防御", "血量" };
		public int gold, vcoin;
		public List<int> max = new List<int>();
	}

	// a strengthening level: to reach it, and the item's additions at it
	public class WorldStrengthen
	{
		public int needLevel, gold, rate;
		public int hp, atk, atkMax, ac, acMax, mac, macMax;
	}

	public partial class WorldItem
	{
		public int[] gems = new int[4];		// the gems inlaid in the four holes (type ids)
		public int washAdd, washFlags;		// the refined attribute: its value, and which one
	}
}
