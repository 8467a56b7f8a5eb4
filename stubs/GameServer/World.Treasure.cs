// Stand-in for the game server's world, lets the project's code run here: the treasure dig (寻宝): a dig spends
// the shovels, each prize is drawn by weight from the table into the treasure depot, the
// catalogue (TreasureItem) lists the prizes by its tabs (1 equipment, 2 gems) under the table's version.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public WorldTreasure treasure = new WorldTreasure();
	}

	public class WorldTreasure
	{
		public int version = 1;			// the catalogue's version (TreasureItem.GetVersion against its cache)
		public int shovel;				// the item a dig spends (TreasureDig.SHOVEL_NAME)
		public int need = 1;			// shovels a dig (TreasureDig.NeedDigNum)
		public List<WorldTreasurePrize> prizes = new List<WorldTreasurePrize>();
	}

	public class WorldTreasurePrize
	{
		public int type, count = 1;
		public int weight = 1;			// its share of the draws
		public int tab = 1;				// the catalogue's tab: 1 equipment, 2 gems
	}

	public partial class WorldCharacter
	{
		public List<WorldReward> treasureFinds = new List<WorldReward>();	// the last digs' prizes ("TreasureFind")
	}
}
