// Stand-in for the game server's scripts, lets the project's code run here: the scripts of the items whose
// use opens a talk (ItemTalk): "libao", a gift bag opened into its goods.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		// ItemTalk "open": one gift bag of the bag goes, its goods come in (the bag full: nothing happens)
		[Script("libao")]
		static void Libao(ScriptCall call)
		{
			WorldItemTalk talk = call.World.itemTalks[call.ItemType];
			WorldItem bag = call.Me.items.Find(i => i.type == call.ItemType && i.pos >= World.BAG_FIRST && i.pos < World.BAG_FIRST + call.World.bagSize);
			if (call.Param != "open" || bag == null)
				return;
			if (!talk.gives.TrueForAll(it => call.World.BagFits(call.Me, it.type, it.count)))
			{
				GameServerHost.Log("libao: the bag is full");
				return;
			}
			List<ByteArray> msgs = new List<ByteArray>();
			bag.count--;
			if (bag.count <= 0)
				call.Me.items.Remove(bag);
			msgs.Add(call.Session.BagItem(bag.pos));
			msgs.AddRange(call.Session.BagGive(talk.gives));
			call.Session.Send(msgs.ToArray());
		}
	}
}
