// Stand-in for the game server's 神器神甲 showcase, lets the project's code run here: its tabs, each with its
// goods (an item and its price in 元宝), their pictures from the web stand-in (blank placeholders).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public List<WorldShowcaseTab> showcase = new List<WorldShowcaseTab>();
		public int showcaseTime = 1;		// the pictures' time (the panel keeps it and loads them again when newer)
	}

	public class WorldShowcaseTab
	{
		public string name = "";
		public List<WorldGoods> goods = new List<WorldGoods>();		// type and price (元宝)
	}
}
