// Stand-in for the game server's world, lets the project's code run here: the activities' state (the
// open activities, the daily sign-in's rewards by day of the month and the days each character signed, the
// liveness points, the online gift's rows and the time each character was online and the rows he took).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldActivity> activities = new List<WorldActivity>();	// the open activities (their icons)
		public List<WorldReward> signIn = new List<WorldReward>();	// the n-th sign-in of a month gives signIn[n - 1]
		public int livenessMax = 220;		// the day's liveness points at most
		public List<WorldOnlineGift> onlineGift = new List<WorldOnlineGift>();	// the online gift's rows, by minutes online
	}

	public class WorldOnlineGift
	{
		public int minutes;
		public List<WorldReward> items = new List<WorldReward>();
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
		public int liveness;		// the day's liveness points
		public int online;			// seconds online before this entering
		public List<int> onlineTaken = new List<int>();	// the online gift's rows taken (1 the first)
	}
}
