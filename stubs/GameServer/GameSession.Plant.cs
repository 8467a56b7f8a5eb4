// Stand-in for the game server, lets the project's code run here: gathering (CollectPlant): a plant next to
// the character gives its item into his bag (SM_ITEM_ADD), counts for his tasks on it, leaves the map
// (SM_MAP_BYE) and comes back after its respawn time.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		[Request(MessageType.CM_COLLECT_PLANT)]
		private void CollectPlant(ByteArray msg)
		{
			uint id = msg.readUnsignedInt();
			WorldMap map = World.FindMap(mChar.map);
			WorldPlant p = map == null ? null : map.plants.Find(n => n.id == id);
			if (p == null || p.gathered || System.Math.Abs(p.x - mChar.x) > 1 || System.Math.Abs(p.y - mChar.y) > 1)
			{
				GameServerHost.Log("CollectPlant " + id + ": " + (p == null || p.gathered ? "nothing there" : "too far"));
				return;
			}
			List<ByteArray> msgs = new List<ByteArray>();
			InterItemDef d = World.FindItemDef(p.item, null);
			if (d != null)
				msgs.Add(ItemDesp(d));
			foreach (KeyValuePair<WorldItem, int> added in World.BagAdd(mChar, p.item, 1))
				msgs.Add(ItemAdd(added.Key, added.Value));
			if (msgs.Count < 2)
			{
				GameServerHost.Log("CollectPlant " + p.name + ": the bag is full");
				return;
			}
			p.gathered = true;
			GameServerHost.Log("CollectPlant \"" + mChar.name + "\": " + p.name);
			Send(msgs.ToArray());
			TaskKill(p.name);
			ToMap(map.id, Bye(p.id));
			Later(p.respawn * 1000, () =>
			{
				p.gathered = false;
				ToMap(map.id, Meet(World.ToGhost(p)));
			});
		}
	}
}
