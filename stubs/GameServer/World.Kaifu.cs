// Stand-in for the game server's world, lets the project's code run here: the server-opening event (开服活动):
// its length from the server's opening, the level race's rows (a level and its gift) and the rows each
// character took; the level ranking's and the guild ranking's rewards (by rank) and whether each character
// took his; the bosses of the boss list. The other tabs: the power, wing and spirit races' rows (a power, a wing's
// or spirit's level and its gift), the power and mount rankings' rewards (by rank), 全民有礼's goal (so many characters at a level).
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
		public List<WorldLevelGift> kaifuPowers = new List<WorldLevelGift>();	// the power race's gifts, by power ("level")
		public List<WorldLevelGift> kaifuWings = new List<WorldLevelGift>();	// the wing race's gifts, by the wing's level
		public List<WorldLevelGift> kaifuSpirits = new List<WorldLevelGift>();	// the spirit (元神) race's gifts, by the spirit's level
		public List<WorldRankGift> kaifuPowerRanks = new List<WorldRankGift>();	// the power ranking's rewards, by ranks
		public List<WorldRankGift> kaifuMountRanks = new List<WorldRankGift>();	// the mount ranking's rewards, by ranks
		public int kaifuAllLevel, kaifuAllCount;	// 全民有礼: reached when so many of the world's characters have the level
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
		public List<string> kaifuRowsTaken = new List<string>();	// the power and wing races' rows taken ("CE1", "Wings1")
		public bool kaifuPowerRankTaken, kaifuMountRankTaken;	// the power ranking's, the mount ranking's reward taken
	}
}
