// Stand-in for the game server, lets the project's code run here: the talk requests, handed to the
// server's scripts (GameScripts).
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		// IconTalk(npcname, map, param): npcname names the script
		[Request(MessageType.CM_ICON_TALK)]
		private void IconTalk(ByteArray msg)
		{
			ScriptCall call = new ScriptCall { Session = this };
			call.Name = InterFrame.ReadRequestString(msg);
			call.Map = InterFrame.ReadRequestString(msg);
			call.Param = InterFrame.ReadRequestString(msg);
			GameScripts.Run(call);	// no such script: no answer (the asking panel waits for nothing)
		}

		// ServerScript(param): param names the script
		[Request(MessageType.CM_SERVER_SCRIPT)]
		private void ServerScript(ByteArray msg)
		{
			ScriptCall call = new ScriptCall { Session = this };
			call.Name = InterFrame.ReadRequestString(msg);
			GameScripts.Run(call);	// no such script: no answer (the asking panel waits for nothing)
		}

		// NpcTalk(npc id, param): the npc of the character's map answers (its script or dialog)
		[Request(MessageType.CM_NPC_TALK)]
		private void NpcTalk(ByteArray msg)
		{
			uint id = msg.readUnsignedInt();
			string param = InterFrame.ReadRequestString(msg);
			WorldNpc npc = World.FindNpc(World.FindMap(mChar.map), id);
			if (npc == null)
			{
				GameServerHost.Log("NpcTalk " + id + " (" + param + "): no such npc here");
				return;
			}
			// "shop" his goods, "sell" the same message for the sell panel (the client asked with XmlDataParse.mIsSell)
			WorldShop shop = param == "shop" || param == "sell" ? World.FindShop(npc.name, 0) : null;
			if (shop != null)
			{
				GameServerHost.Log("NpcTalk " + npc.name + " (" + param + "): " + shop.goods.Count + " goods");
				SendShop(MessageType.SM_NPC_SHOP, id, shop, "");	// his shop (UIMsgReceive.OpenNpcShop)
				return;
			}
			ScriptCall call = new ScriptCall { Session = this, Name = npc.name, Map = mChar.map, Param = param, NpcId = id };
			GameScripts.NpcTalk(call);
		}

		// an item whose definition has a talk (world.json "itemTalks") used from the bag: its dialog, the item's
		// type for the npc (XmlDataParse.mCurNpcID, which ItemTalk sends back); false: it has none
		public bool ItemUse(WorldItem it, InterItemDef d)
		{
			WorldItemTalk talk;
			if (!World.itemTalks.TryGetValue(it.type, out talk))
				return false;
			GameServerHost.Log("BagUseItem " + d.mName + ": its talk");
			ScriptCall call = new ScriptCall { Session = this, Name = talk.script, ItemType = it.type };
			call.Npc((uint)it.type, d.mName, talk.talk.GetRawText());
			return true;
		}

		// ItemTalk(item id, seed, param): the script of the item's talk
		[Request(MessageType.CM_ITEM_TALK)]
		private void ItemTalk(ByteArray msg)
		{
			int type = msg.readInt();
			int seed = msg.readInt();
			string param = InterFrame.ReadRequestString(msg);
			WorldItemTalk talk;
			if (!World.itemTalks.TryGetValue(type, out talk))
			{
				GameServerHost.Log("ItemTalk " + type + " (" + param + "): the item has no talk");
				return;
			}
			GameScripts.Run(new ScriptCall { Session = this, Name = talk.script, Param = param, Seed = seed, ItemType = type });
		}

		// items put in the bag: the definitions of their types first (the client reads them), then the places
		public List<ByteArray> BagGive(List<WorldItem> items)
		{
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (WorldItem it in items)
			{
				InterItemDef d = World.FindItemDef(it.type, null);
				if (d != null)
					msgs.Add(ItemDesp(d));
			}
			foreach (WorldItem it in items)
				foreach (KeyValuePair<WorldItem, int> added in World.BagAdd(mChar, it.type, it.count))
					msgs.Add(ItemAdd(added.Key, added.Value));
			return msgs;
		}

		// the bag's place as it is now (for the scripts)
		public ByteArray BagItem(int pos)
		{
			return ItemMsg(pos, 0);
		}
	}
}
