// Stand-in for the game server's world, lets the project's code run here: the 7-day login gift's days and
// the days each character claimed.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldDayGift> sevenDay = new List<WorldDayGift>();	// day 1 to 7
	}

	public class WorldDayGift
	{
		public List<WorldReward> items = new List<WorldReward>();
	}

	public partial class WorldCharacter
	{
		public List<string> sevenDayTaken = new List<string>();	// the dates a day's gift was claimed, "yyyy-MM-dd"
	}
}
