// Stand-in for the game server, lets the project's code run here: the team requests (create, invite, ask to
// join, agree, set the leader, kick, leave). Each change sends the team (SM_GROUP_INFO, SM_GROUP_STATE) to its
// members in the game; one who leaves it gets an empty team; one who leaves the game is off line in the
// others' states.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private const int ONLINE = 101, OFFLINE = 100;

		[Request(MessageType.CM_CREATE_GROUP)]
		private void CreateGroup(ByteArray msg)
		{
			if (World.TeamOf(mChar) == null)
				SendTeam(World.CreateTeam(mChar));
		}

		// invites the player (on line, in no team) to the own team, made now if there is none
		[Request(MessageType.CM_FAST_TEAM)]
		private void FastTeam(ByteArray msg)
		{
			string name = InterFrame.ReadRequestString(msg);
			GameSession other = SessionOf(name);
			GameServerHost.Log("FastTeam \"" + name + "\"" + (other == null ? ": not in the game" : ""));
			if (other == null || other == this || World.TeamOf(other.mChar) != null)
				return;
			WorldTeam t = World.TeamOf(mChar);
			if (t == null)
				SendTeam(t = World.CreateTeam(mChar));
			InterPayload p = Msg(MessageType.SM_GROUP_INVITE);
			p.String(t.leader.name);
			p.Int(t.id);
			other.Send(p);
		}

		[Request(MessageType.CM_AGREE_INVITE_GROUP)]
		private void AgreeInviteGroup(ByteArray msg)
		{
			InterFrame.ReadRequestString(msg);
			WorldTeam t = World.FindTeam(msg.readInt());
			if (t == null || World.TeamOf(mChar) != null)
				return;
			t.members.Add(mChar);
			SendTeam(t);
		}

		// asks the team's leader, if he is in the game
		[Request(MessageType.CM_JOIN_GROUP)]
		private void JoinGroup(ByteArray msg)
		{
			WorldTeam t = World.FindTeam(msg.readInt());
			GameSession leader = t == null ? null : SessionOf(t.leader.name);
			if (leader == null || World.TeamOf(mChar) != null)
				return;
			InterPayload p = Msg(MessageType.SM_GROUP_JOIN);
			p.String(mChar.name);
			leader.Send(p);
		}

		// the leader takes the player who asked
		[Request(MessageType.CM_AGREE_JOIN_GROUP)]
		private void AgreeJoinGroup(ByteArray msg)
		{
			WorldCharacter c = World.FindCharacter(InterFrame.ReadRequestString(msg));
			WorldTeam t = World.TeamOf(mChar);
			if (t == null || t.leader != mChar || c == null || World.TeamOf(c) != null)
				return;
			t.members.Add(c);
			SendTeam(t);
		}

		[Request(MessageType.CM_GROUP_SET_LEADER)]
		private void GroupSetLeader(ByteArray msg)
		{
			WorldCharacter c = World.FindCharacter(InterFrame.ReadRequestString(msg));
			WorldTeam t = World.TeamOf(mChar);
			if (t == null || t.leader != mChar || c == null || !t.members.Contains(c))
				return;
			t.leader = c;
			SendTeam(t);
		}

		[Request(MessageType.CM_GROUP_KICK_MEMBER)]
		private void GroupKickMember(ByteArray msg)
		{
			WorldCharacter c = World.FindCharacter(InterFrame.ReadRequestString(msg));
			WorldTeam t = World.TeamOf(mChar);
			if (t == null || t.leader != mChar || c == null || c == mChar || !t.members.Contains(c))
				return;
			World.LeaveTeam(t, c);
			SendTeam(t);
			SendNoTeam(SessionOf(c.name));
		}

		[Request(MessageType.CM_LEAVE_GROUP)]
		private void LeaveGroup(ByteArray msg)
		{
			WorldTeam t = World.TeamOf(mChar);
			if (t == null)
				return;
			World.LeaveTeam(t, mChar);
			SendTeam(t);
			SendNoTeam(this);
		}

		// gone from the game (the session ended): the members still in it get the states, his off line
		private void LeftTheGame()
		{
			lock (World)
			{
				WorldTeam t = World.TeamOf(mChar);
				if (t == null)
					return;
				foreach (WorldCharacter m in t.members)
				{
					GameSession s = SessionOf(m.name);
					if (s != null)
						s.Send(TeamStates(t.members));
				}
			}
		}

		// the session of the character of this name in the game, or null
		private GameSession SessionOf(string name)
		{
			return mHost.InGame().Find(s => s.mChar != null && s.mChar.name == name);
		}

		// the team and its members' states to each member in the game
		private void SendTeam(WorldTeam t)
		{
			foreach (WorldCharacter m in t.members)
			{
				GameSession s = SessionOf(m.name);
				if (s != null)
					s.Send(TeamInfo(t.id, t.leader.name, t.members), TeamStates(t.members));
			}
		}

		private static void SendNoTeam(GameSession s)
		{
			if (s != null)
				s.Send(s.TeamInfo(0, "", new List<WorldCharacter>()));
		}

		private ByteArray TeamInfo(int id, string leader, List<WorldCharacter> members)
		{
			InterPayload p = Msg(MessageType.SM_GROUP_INFO);
			p.Int(id);
			p.String(leader);
			p.Count(members.Count);
			foreach (WorldCharacter m in members)
			{
				int off = SessionOf(m.name) == null ? 100000 : 0;
				Dictionary<object, object> row = new Dictionary<object, object>();
				row["name"] = m.name;
				row["jobs"] = m.job + off;
				row["genders"] = m.gender + off;
				row["levels"] = m.level;
				row["vips"] = VipEnd(m);
				InterClient.TeamMemberFields(p, row);
			}
			return p.Buffer;
		}

		private ByteArray TeamStates(List<WorldCharacter> members)
		{
			InterPayload p = Msg(MessageType.SM_GROUP_STATE);
			p.Count(members.Count);
			foreach (WorldCharacter m in members)
			{
				Dictionary<object, object> row = new Dictionary<object, object>();
				row["name"] = m.name;
				row["state"] = SessionOf(m.name) == null ? OFFLINE : ONLINE;
				row["levels"] = m.level;
				InterClient.TeamStateFields(p, row);
			}
			return p.Buffer;
		}
	}
}
