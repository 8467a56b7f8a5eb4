// Stand-in for the game server, lets the project's code run here: moving (Walk, SlowWalk, Run, Turn) kept as
// the character's position and relayed to the other players of the map, and the players of a map seeing
// each other come and go.
using System;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private const int WALK_STEP = 1, RUN_STEP = 3;	// cells a walk / a run moves at most

		[Request(MessageType.CM_WALK)]
		[Request(MessageType.CM_SLOW_WALK)]
		private void Walk(ByteArray msg)
		{
			int y = msg.readInt();
			int x = msg.readInt();
			msg.readUnsignedInt();
			int dir = msg.readInt();
			Move(MessageType.SM_WALK, WALK_STEP, dir, x, y);
		}

		[Request(MessageType.CM_RUN)]
		private void Run(ByteArray msg)
		{
			msg.readInt();
			int dir = msg.readInt();
			int y = msg.readInt();
			int x = msg.readInt();
			Move(MessageType.SM_RUN, RUN_STEP, dir, x, y);
		}

		[Request(MessageType.CM_TURN)]
		private void Turn(ByteArray msg)
		{
			mChar.dir = msg.readInt();
			InterPayload p = Msg(MessageType.SM_TURN);
			p.Uint(mChar.id);
			p.Int(mChar.dir);
			ToOthers(p.Buffer);
		}

		// a move farther than the step from where the server has the character is refused (he stays)
		private void Move(MessageType relay, int step, int dir, int x, int y)
		{
			if (Math.Abs(x - mChar.x) > step || Math.Abs(y - mChar.y) > step)
			{
				GameServerHost.Log(relay + " to " + x + "," + y + " from " + mChar.x + "," + mChar.y + ": refused");
				return;
			}
			mChar.x = x;
			mChar.y = y;
			mChar.dir = dir;
			GameServerHost.Log(relay + " \"" + mChar.name + "\" " + x + "," + y);
			InterPayload p = Msg(relay);
			p.Uint(mChar.id);
			p.Int(dir);
			p.Int(x);
			p.Int(y);
			ToOthers(p.Buffer);

			// an exit of the map: to the other map, next to its exit back here
			WorldMap map = World.FindMap(mChar.map);
			WorldConn conn = map == null ? null : map.conns.Find(c => c.x == x && c.y == y);
			WorldMap to = conn == null ? null : World.FindMap(conn.to);
			if (to != null)
			{
				WorldConn back = to.conns.Find(c => c.to == map.id);
				if (back != null)
					ChangeMap(to, back.x + 1, back.y + 1);
				else
					ChangeMap(to, to.safeX, to.safeY);
			}
		}

		// Fly(map, x, y, level, npc, type): to a place of a map (the same map too)
		[Request(MessageType.CM_FLY)]
		private void Fly(ByteArray msg)
		{
			string id = InterFrame.ReadRequestString(msg);
			int x = msg.readInt();
			int y = msg.readInt();
			WorldMap to = World.FindMap(id);
			if (to == null || x < 0 || y < 0 || x >= to.width || y >= to.height)
			{
				GameServerHost.Log("Fly to " + id + " " + x + "," + y + ": no such place");
				return;
			}
			ChangeMap(to, x, y);
		}

		// the character leaves his map for a place of this one: the map (SM_MAP_ENTER), where he stands on it
		// (SM_MAP_CHANGE), then its actors
		internal void ChangeMap(WorldMap to, int x, int y)
		{
			WorldMap from = World.FindMap(mChar.map);
			LeaveMap();
			mChar.map = to.id;
			mChar.x = x;
			mChar.y = y;
			GameServerHost.Log("\"" + mChar.name + "\" to " + to.id + " " + x + "," + y);
			InterPayload enter = Msg(MessageType.SM_MAP_ENTER);
			enter.Map(World.ToMap(to));
			InterPayload at = Msg(MessageType.SM_MAP_CHANGE);
			at.Int(x);
			at.Int(y);
			at.Int(World.CampOf(mChar, to, mHost.InGame()));
			Send(enter.Buffer, at.Buffer);
			ArriveOnMap();
			DungeonTime(from, to);
			CampBoard(from, to);
		}

		// to the other players on this character's map
		private void ToOthers(params ByteArray[] msgs)
		{
			foreach (GameSession s in mHost.InGame())
			{
				if (s != this && s.mChar.map == mChar.map)
					s.Send(msgs);
			}
		}

		// this character came on his map: he meets its actors and its players meet him
		private void ArriveOnMap()
		{
			lock (mHost.mWorld)
			{
				Send(MapMeets().ToArray());
				ToOthers(Meet(World.ToGhost(mChar)));
			}
		}

		// this character left his map (or the game): its players see him go
		private void LeaveMap()
		{
			if (mChar == null)
				return;
			lock (mHost.mWorld)
				ToOthers(Bye(mChar.id));
		}
	}
}
