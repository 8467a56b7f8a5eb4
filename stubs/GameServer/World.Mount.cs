// Stand-in for the game server's mount (坐骑) table, lets the project's code run here: the mounts' definitions
// in order (each star a type), the pill (坐骑经验丹) that feeds them, its exp and its 元宝 price; the
// character's mount.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public List<InterMountDef> mountDefs = new List<InterMountDef>();
		public int mountPill, mountPillExp, mountPillVcoin;
	}

	public partial class WorldCharacter
	{
		public InterMount mount;			// null: none
	}
}
