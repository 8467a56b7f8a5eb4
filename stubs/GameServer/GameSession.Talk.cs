// Stand-in for the game server, lets the project's code run here: the talk requests, handed to the
// server's scripts (GameScripts).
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
			WorldShop shop = param == "shop" ? World.FindShop(npc.name, 0) : null;
			if (shop != null)
			{
				GameServerHost.Log("NpcTalk " + npc.name + " (shop): " + shop.goods.Count + " goods");
				SendShop(MessageType.SM_NPC_SHOP, id, shop, "");	// his shop (UIMsgReceive.OpenNpcShop)
				return;
			}
			ScriptCall call = new ScriptCall { Session = this, Name = npc.name, Map = mChar.map, Param = param, NpcId = id };
			GameScripts.NpcTalk(call);
		}
	}
}
