// Stand-in for the game server's wing (翅膀) table, lets the project's code run here: each level from the second
// (wing 310002 ...) takes the wing below worn, one feather of its level (二级羽毛 10847 ...), 羽灵 (19057) and gold;
// the one-key upgrade buys the missing feather and 羽灵 with 元宝.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public const int POS_WING = -62;			// where a wing is worn
		public const int WING_FIRST = 310001, FEATHER_FIRST = 10846, FEATHER_SPIRIT = 19057;
		public List<WorldWingLevel> wingLevels = new List<WorldWingLevel>();	// the 2nd level's first
		public int wingFeatherVcoin, wingSpiritVcoin;		// the one-key upgrade's 元宝 for a missing feather, 羽灵
	}

	public class WorldWingLevel
	{
		public int coin;		// gold
		public int spirit;		// 羽灵
	}
}
