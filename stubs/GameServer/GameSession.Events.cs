// Stand-in for the game server's events and dungeons, lets the project's code run here: entering a dungeon's
// map starts its count down (SM_FBCOUNT_TIME), leaving it closes it, and when the time ends the character is
// put out by the dungeon's exit.
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private int mDungeonEntry;		// counts the entries into dungeons: a time ending after a later entry does nothing

		// the character came on a map (ChangeMap): a dungeon's count down starts, another map's closes the last
		private void DungeonTime(WorldMap from, WorldMap to)
		{
			if (to.limitTime <= 0)
			{
				if (from != null && from.limitTime > 0)
					SendCountDown(0, "");
				return;
			}
			int entry = ++mDungeonEntry;
			SendCountDown(to.limitTime, to.floor);
			Later(to.limitTime * 1000, () =>
			{
				if (entry != mDungeonEntry || mChar == null || mChar.map != to.id || to.conns.Count == 0)
					return;
				WorldMap exit = World.FindMap(to.conns[0].to);
				GameServerHost.Log("\"" + mChar.name + "\" time ended in " + to.id);
				if (exit != null)
					ChangeMap(exit, exit.safeX, exit.safeY);
			});
		}

		private void SendCountDown(int seconds, string title)
		{
			InterPayload p = Msg(MessageType.SM_FBCOUNT_TIME);
			p.Int(seconds);
			p.String(title);
			Send(p.Buffer);
		}
	}
}
