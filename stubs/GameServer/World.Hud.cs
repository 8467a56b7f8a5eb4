// Stand-in for the game server's function data, lets the project's code run here: the level at which each
// function of the HUD opens (the names NEWFUNCTION_INFO carries) and what its preview says.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldFunction> functions = new List<WorldFunction>();
	}

	public class WorldFunction
	{
		public string icon = "";
		public int level;
		public string detail = "";
	}
}
