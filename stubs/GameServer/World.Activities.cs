// Stand-in for the game server's world, lets the project's code run here: the activities' state (the
// daily sign-in's rewards by day of the month and the days each character signed).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldReward> signIn = new List<WorldReward>();	// the n-th sign-in of a month gives signIn[n - 1]
	}

	public class WorldReward
	{
		public int type, count = 1;
	}

	public partial class WorldCharacter
	{
		public List<string> signed = new List<string>();	// the days signed in, "yyyy-MM-dd"
	}
}
