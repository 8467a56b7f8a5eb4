// Stand-in for the game server's world, lets the project's code run here: the gift packs of the activity
// panels (SCLBActivity: the script that asks for one, its type, its price in 元宝 (0 a pack claimed free), its
// items) and the packs each character took.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldGiftPack> giftPacks = new List<WorldGiftPack>();

		public WorldGiftPack FindGiftPack(string script, int type)
		{
			return giftPacks.Find(g => script != null ? g.script == script : g.type == type);
		}
	}

	public class WorldGiftPack
	{
		public string script, name;
		public int window, type, price;
		public List<WorldReward> items = new List<WorldReward>();
	}

	public partial class WorldCharacter
	{
		public List<int> giftPacksTaken = new List<int>();	// the types of the packs taken
	}
}
