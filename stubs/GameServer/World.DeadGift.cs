// Stand-in for the game server's world, lets the project's code run here: the death compensation (after how
// many deaths, its text and items) and each character's deaths and whether he took it.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public WorldDeathGift deathGift = new WorldDeathGift();
	}

	public class WorldDeathGift
	{
		public int deaths;
		public string text = "";
		public List<WorldReward> items = new List<WorldReward>();
	}

	public partial class WorldCharacter
	{
		public int deaths;
		public bool deathGiftTaken;
	}
}
