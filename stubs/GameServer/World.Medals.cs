// Stand-in for the game server's medal (勋章) table, lets the project's code run here: each medal, its chance
// of the best (极品) make and what making it takes (the medal below, 武魂, 正气).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public const int POS_MEDAL = -16;		// where a medal is worn

		public List<WorldMedal> medals = new List<WorldMedal>();
	}

	public class WorldMedal
	{
		public int type, bestType;
		public float best;						// the chance of the best make
		public WorldNeed medal, wuhun, zhengqi;	// what making it takes: the medal below, 武魂, 正气 (each may be left out)

		// in the panel's order (cl_1, cl_2, cl_3), null where left out
		public WorldNeed[] Needs
		{
			get { return new[] { medal, wuhun, zhengqi }; }
		}
	}

	public class WorldNeed
	{
		public int type, count = 1;
	}
}
