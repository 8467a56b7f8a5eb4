// Stand-in for the game server's camp war (阵营战), lets the project's code run here: a war map (campWar: the rows
// of each side its black board lists) puts each character who comes on it on a side (the one he fought on before,
// else the side with fewer there), and a monster killed there scores its campPoints for the killer and his side.
using System.Collections.Generic;

namespace GameServer
{
	public partial class WorldMap
	{
		public int campWar;						// rows of each side on the war's black board (0: no war here)
		public int[] campScore = new int[3];	// the sides' scores: [1] 神族, [2] 魔族
	}

	public partial class WorldMonster
	{
		public int campPoints;		// what its killer scores in a camp war
	}

	public partial class WorldCharacter
	{
		public int camp;			// his side in the camp war: 1 神族, 2 魔族 (0: not yet)
		public int campPoints;		// what he scored there
	}

	public partial class World
	{
		// the character's side on the map (0 off a war map); one new to the war goes to the side with fewer there
		public int CampOf(WorldCharacter c, WorldMap map, List<GameSession> inGame)
		{
			if (map.campWar <= 0)
				return 0;
			if (c.camp == 0)
			{
				int gods = inGame.FindAll(s => s.mChar != c && s.mChar.map == map.id && s.mChar.camp == 1).Count;
				int demons = inGame.FindAll(s => s.mChar != c && s.mChar.map == map.id && s.mChar.camp == 2).Count;
				c.camp = demons < gods ? 2 : 1;
			}
			return c.camp;
		}
	}
}
