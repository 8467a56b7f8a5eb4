// Stand-in for the game server's world, lets the project's code run here: the activities' state (the
// open activities, the daily sign-in's rewards by day of the month and the days each character signed).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldActivity> activities = new List<WorldActivity>();	// the open activities (their icons)
		public List<WorldReward> signIn = new List<WorldReward>();	// the n-th sign-in of a month gives signIn[n - 1]
	}

	public class WorldActivity
	{
		public int window, count = 1;	// the activity's window id (ActivityController's), its count on the icon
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
