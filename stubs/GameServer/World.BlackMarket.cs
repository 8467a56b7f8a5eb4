// Stand-in for the game server's world, lets the project's code run here: the black market (私货): one
// offer for a while after the server starts, at a discount for 元宝, while its stock lasts.
namespace GameServer
{
	public partial class World
	{
		public WorldBlackMarket blackMarket = new WorldBlackMarket();
	}

	public class WorldBlackMarket
	{
		public int type, count = 1;		// the goods
		public int price, oldPrice;		// 元宝: now and before the discount
		public int stock;				// how many may still be sold
		public int seconds;				// how long the sale runs after the server starts (0: none)
		public long ends;				// unix seconds it ends (set at the first look)
	}
}
