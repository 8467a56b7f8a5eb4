// Stand-in for the game server's world, lets the project's code run here: the invitations a character gets on
// entering the game (JYLPanel's "<confirm_game>" talks): to whom, from which character, and what for.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldInvite> invites = new List<WorldInvite>();
	}

	public class WorldInvite
	{
		public string to = "", from = "", desc = "";
	}
}
