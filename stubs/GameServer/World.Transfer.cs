// Stand-in for the game server's world, lets the project's code run here: the places the transfer panel
// (传送员) flies to (data/world.json "transfers": the place's name in TransferController's links -> a map
// and where on it).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public Dictionary<string, WorldTransfer> transfers = new Dictionary<string, WorldTransfer>();
	}

	public class WorldTransfer
	{
		public string map = "";
		public int x, y;
	}
}
