// Stand-in for the game server's spirit (元神) table, lets the project's code run here: a character's six realms
// (物攻 魔攻 道攻 物防 魔防 生命) each have a level, raised with 神识点 and gold; the spirit's level is the lowest
// realm's. Spirit equipment is worn at -30 .. -48 like any equipment.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		// spiritLevels[n]: what raising a realm from level n takes, and the realm's bonus at level n + 1
		public List<WorldSpiritLevel> spiritLevels = new List<WorldSpiritLevel>();

		// a realm's bonus at its level
		public int SpiritAdd(int level)
		{
			return level == 0 ? 0 : spiritLevels[level - 1].add;
		}
	}

	public class WorldSpiritLevel
	{
		public int shenshi, gold, add;
	}

	public partial class WorldCharacter
	{
		public int shenshi;						// 神识点
		public int[] realms = new int[6];		// the realms' levels

		public int SpiritLevel
		{
			get
			{
				int min = realms[0];
				foreach (int l in realms)
					if (l < min)
						min = l;
				return min;
			}
		}
	}
}
