// Stand-in for the game server's skill data, lets the project's code run here: each skill's effect a level
// (0: not learned, 1..3) as its tip shows it.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public Dictionary<int, List<string>> skillTips = new Dictionary<int, List<string>>();
	}
}
