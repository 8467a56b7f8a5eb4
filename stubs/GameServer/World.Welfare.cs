// Stand-in for the game server's world, lets the project's code run here: the welfare's state (the level
// gift's rows, what a CD key taken on the web gives, the rows each character took and his CD keys not yet given).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldLevelGift> levelGift = new List<WorldLevelGift>();	// by level
		public List<WorldReward> giftCodeReward = new List<WorldReward>();	// a CD key's gift
	}

	public class WorldLevelGift
	{
		public int level, reborn;
		public List<WorldReward> items = new List<WorldReward>();
	}

	public partial class WorldCharacter
	{
		public List<int> levelGiftTaken = new List<int>();	// the level gift's rows taken (1 the first)
		public int giftsPending;		// CD keys taken on the web, their gifts not yet in the bag
	}
}
