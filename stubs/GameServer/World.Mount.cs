// Stand-in for the game server's mount (坐骑) table, lets the project's code run here: the mounts' definitions
// in order (each star a type: the next star type + 1000, a phase 10000000), the pill (坐骑经验丹) that feeds
// them, its exp, its 元宝 price and the crit's rate (%) and most times; what a phase up takes; the character's mount.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public List<InterMountDef> mountDefs = new List<InterMountDef>();
		public int mountPill, mountPillExp, mountPillVcoin, mountCritRate, mountCritMax = 10;
		public int mountPhaseItem, mountPhaseCount;

		// what reaching 坐骑系统 gives one without a mount: its preview's 影驹, the first star
		public InterMount FirstMount()
		{
			return new InterMount { mTypeId = mountDefs[0].mType_id, mIndexId = 1 };
		}
	}

	public partial class WorldCharacter
	{
		public InterMount mount;			// null: none
	}
}
