// Stand-in for the game server's world, lets the project's code run here: 修炼 at the guide (his "学艺"
// window, world.json "xiulian"): its price in gold and what a level more adds to the character.
namespace GameServer
{
	public partial class World
	{
		public WorldXiuLian xiulian = new WorldXiuLian();

		// a level more: the character's attributes grow by the rule's adds, his hp and mp full
		public void LevelUp(WorldCharacter c)
		{
			WorldXiuLian x = xiulian;
			c.level++;
			c.maxHp += x.maxHp;
			c.maxMp += x.maxMp;
			c.dc += x.dc;
			c.mc += x.mc;
			c.sc += x.sc;
			c.ac += x.ac;
			c.mac += x.mac;
			c.power += x.power;
			c.hp = c.maxHp;
			c.mp = c.maxMp;
		}
	}

	public class WorldXiuLian
	{
		public int gold;			// the price of a level
		public int maxHp, maxMp, dc, mc, sc, ac, mac, power;	// what a level adds
	}
}
