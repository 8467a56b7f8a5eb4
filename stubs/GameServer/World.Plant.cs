// Stand-in for the game server's world, lets the project's code run here: the plants of a map (data/world.json
// maps' "plants"), shown as actors of type 504 that ToolsPlantLoader gathers; a plant gathered gives its item
// and comes back after its respawn time.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public const int TYPE_PLANT = 504;

		public InterGhost ToGhost(WorldPlant p)
		{
			InterGhost g = new InterGhost();
			g.mID = p.id;
			g.mName = p.name;
			g.mType = TYPE_PLANT;
			g.mX = p.x;
			g.mY = p.y;
			g.mLevel = 1;
			g.mHp = 1;
			g.mMaxHp = 1;
			return g;
		}
	}

	public partial class WorldMap
	{
		public List<WorldPlant> plants = new List<WorldPlant>();
	}

	public class WorldPlant
	{
		public uint id;
		public string name = "";
		public int x, y;
		public int item;				// the item type it gives
		public int respawn = 10;		// seconds from its gathering to its coming back
		public bool gathered;
	}
}
