// Stand-in for the game server's war scripts (the black board of a war map) and its notice of a character's new
// name to those in the game, lets the project's code run here.
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		// the black board: "count_魔族 points_神族 points_own points#name_points#..." (ZYZ.setData), empty closes it
		public void BlackBoard(string board)
		{
			InterPayload p = Msg(MessageType.SM_BLACKBOARD);
			p.String(board);
			Send(p);
		}

		// the black board to everyone in the game (the server's typed line board)
		public static void BlackBoardAll(GameServerHost host, string board)
		{
			GameServerHost.Log("black board: " + board);
			lock (host.mWorld)
			{
				foreach (GameSession s in host.InGame())
					s.BlackBoard(board);
			}
		}

		// the character's name as the world has it now, to everyone in the game (who sees him on the map)
		public static void SendNamesAll(GameServerHost host, WorldCharacter c)
		{
			lock (host.mWorld)
			{
				foreach (GameSession s in host.InGame())
				{
					InterPayload p = Msg(MessageType.SM_SENDNAMES);
					p.Uint(c.id);
					p.String(c.name);
					s.Send(p);
				}
			}
		}
	}
}
