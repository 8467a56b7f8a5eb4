// Stand-in for the game server's world, lets the project's code run here: the rules of the character's bag,
// worn equipment, depot and treasure depot (the positions InterItem.mPosition and the Equip panel use).
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public const int BAG_FIRST = 0;							// .. bagSize - 1
		public const int DEPOT_FIRST = 1000, DEPOT_SIZE = 48;	// Equip.PutToDepot: 1000 .. 1048 + the bought slots
		public const int TREASURE_FIRST = 2000, TREASURE_SIZE = 100;
		public int depotSlotPrice = 200;						// 元宝 a depot place (Equip.Update: UpLvPrice)

		// the first empty position of a store (bag, depot, treasure depot), -1 when full
		public static int FreeSlot(WorldCharacter c, int first, int size)
		{
			for (int pos = first; pos < first + size; pos++)
				if (c.ItemAt(pos) == null)
					return pos;
			return -1;
		}

		public static int DepotSize(WorldCharacter c)
		{
			return DEPOT_SIZE + c.depotSlotAdd;
		}

		// the store a position belongs to: its first position and size (size 0: no store)
		public int Store(WorldCharacter c, int pos, out int size)
		{
			if (pos >= BAG_FIRST && pos < BAG_FIRST + bagSize) { size = bagSize; return BAG_FIRST; }
			if (pos >= DEPOT_FIRST && pos < DEPOT_FIRST + DepotSize(c)) { size = DepotSize(c); return DEPOT_FIRST; }
			if (pos >= TREASURE_FIRST && pos < TREASURE_FIRST + TREASURE_SIZE) { size = TREASURE_SIZE; return TREASURE_FIRST; }
			size = 0;
			return -1;
		}

		// where a piece is worn (Equip.GetItemDef): weapon -4, cloth -6 ..., bracelets and rings on two places
		public static int[] WornPlaces(int type_id)
		{
			switch (type_id / 10000)
			{
				case 5: return new[] { -10, -11 };
				case 6: return new[] { -12, -13 };
				case 2: case 3: case 4: case 7: case 8: case 9: case 10: case 11: case 12: case 31:
					return new[] { -(type_id / 10000 * 2) };
			}
			return new int[0];
		}

		// the job, level and reborn level a piece asks (as Equip.SetEquipPowerTitle marks a piece not to wear):
		// the tip of the refusal, null when it may be worn
		public static string WearRefused(WorldCharacter c, InterItemDef d)
		{
			if (d.mNeedType != 0 && d.mNeedType != c.job)
				return "职业不符,无法穿戴该装备!";
			if ((d.mNeedParam > c.level && c.reborn <= d.mNeedParam2) || d.mNeedParam2 > c.reborn)
				return "等级不足,无法穿戴该装备!";
			return null;
		}
	}

	public partial class WorldCharacter
	{
		public int depotSlotAdd;
		public int treasurePoints;		// the treasure depot's items recycled ("TreasureDig")

		public WorldItem ItemAt(int pos)
		{
			return items.Find(i => i.pos == pos);
		}
	}
}
