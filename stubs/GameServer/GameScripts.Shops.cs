// Stand-in for the game server's scripts, lets the project's code run here: the shop npcs' talk. "buy" answers
// the npc's shop (its goods, NpcShop's answer), any other talk the npc's dialog.
namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("药店老板")]
		[Script("武器店老板")]
		static void ShopNpc(ScriptCall call)
		{
			WorldShop shop = call.World.FindShop(call.Name, 0);
			if (call.Param == "buy" && shop != null)
			{
				call.Session.SendShop(InterMsg.MessageType.SM_NPC_SHOP, call.NpcId, shop, "");
				return;
			}
			string dialog = call.World.NpcDialog(call.Name, call.Param);
			if (dialog != null)
				call.Npc(call.NpcId, call.Name, dialog);
		}
	}
}
