// Stand-in for the game server's world, lets the project's code run here: the teams, held in memory between
// sessions (a member stays in his team when he leaves the game).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		private readonly List<WorldTeam> mTeams = new List<WorldTeam>();
		private int mNextTeam = 1;

		public WorldTeam TeamOf(WorldCharacter c)
		{
			return mTeams.Find(t => t.members.Contains(c));
		}

		public WorldTeam FindTeam(int id)
		{
			return mTeams.Find(t => t.id == id);
		}

		public WorldTeam CreateTeam(WorldCharacter leader)
		{
			WorldTeam t = new WorldTeam { id = mNextTeam++, leader = leader };
			t.members.Add(leader);
			mTeams.Add(t);
			return t;
		}

		// the member goes; the first of the others leads if he led; the last one's going ends the team
		public void LeaveTeam(WorldTeam t, WorldCharacter c)
		{
			t.members.Remove(c);
			if (t.members.Count == 0)
				mTeams.Remove(t);
			else if (t.leader == c)
				t.leader = t.members[0];
		}
	}

	public class WorldTeam
	{
		public int id;
		public WorldCharacter leader;
		public List<WorldCharacter> members = new List<WorldCharacter>();
	}
}
