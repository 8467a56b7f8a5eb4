// Stand-in for the game server's world, lets the project's code run here: the server-opening event (开服活动):
// its length from the server's opening, the level race's rows (a level and its gift) and the rows each
// character took; the level ranking's and the guild ranking's rewards (by rank) and whether each character
// took his; the bosses of the boss list.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public int kaifuSeconds;		// the event's length
		public long kaifuEnds;		// when it ends (unix seconds; 0: not yet counted)
		public List<WorldBoss> bosses = new List<WorldBoss>();	// the boss list's rows (jyboss.xml's order): the map and the monster
		public List<WorldLevelGift> kaifuLevels = new List<WorldLevelGift>();	// the level race's gifts, by level
		public List<WorldRankGift> kaifuRanks = new List<WorldRankGift>();	// the level ranking's rewards, by ranks
		public List<WorldRankGift> kaifuGuilds = new List<WorldRankGift>();	// the guild ranking's rewards: the n-th for rank n
	}

	public class WorldRankGift
	{
		public int first, last;		// the ranks it rewards
		public List<WorldReward> items = new List<WorldReward>();
	}

	public class WorldBoss
	{
		public string map = "";
		public uint monster;
	}

	public partial class WorldCharacter
	{
		public List<int> kaifuTaken = new List<int>();	// the level race's rows taken (1 the first)
		public bool kaifuRankTaken, kaifuGuildTaken;	// the level ranking's, the guild ranking's reward taken
	}
}
