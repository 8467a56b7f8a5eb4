// Stand-in for the game server's war scripts (the black board of a war map), lets the project's code run here.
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
	}
}
