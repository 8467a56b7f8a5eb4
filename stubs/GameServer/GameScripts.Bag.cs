// Stand-in for the game server's scripts, lets the project's code run here: the treasure depot's recycling.
// Its buttons (Equip.TrDptEqptRcylA/B/C, a PlayerTalk) ask what the depot's items would bring: the answer
// (ICON, title "TreasureDig": "points_function_the gold or better pieces", Equip.InitWindows) opens the
// ConfirmWindow; its OK calls "TreasureDig" with the function, which turns the depot's items into points.
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("TrDptEqptRcylA")]
		[Script("TrDptEqptRcylB")]
		[Script("TrDptEqptRcylC")]
		static void TreasureRecycleAsk(ScriptCall call)
		{
			int golden = 0;
			foreach (WorldItem it in TreasureDepot(call.Me))
			{
				InterItemDef d = call.World.FindItemDef(it.type, null);
				if (d != null && InterItemDef.IsEquipment(it.type) && d.mQuality >= Quality.GOLDEN)
					golden++;
			}
			call.Icon("TreasureDig", 0, TreasurePoints(call) + "_Rcyl" + call.Name.Substring(call.Name.Length - 1) + "_" + golden);
		}

		// "RcylA" ... (the recycling confirmed): every item of the treasure depot goes, its points are the character's;
		// the digs and the catalogue: TreasureDraw
		[Script("TreasureDig")]
		static void TreasureDig(ScriptCall call)
		{
			if (!call.Param.StartsWith("Rcyl"))
			{
				TreasureDraw(call);
				return;
			}
			int points = TreasurePoints(call);
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (WorldItem it in TreasureDepot(call.Me))
			{
				call.Me.items.Remove(it);
				msgs.Add(call.Session.BagItem(it.pos));
			}
			call.Me.treasurePoints += points;
			GameServerHost.Log("TreasureDig " + call.Param + ": " + msgs.Count + " items, " + points + " points, " + call.Me.treasurePoints);
			call.Session.Send(msgs.ToArray());
		}

		static List<WorldItem> TreasureDepot(WorldCharacter c)
		{
			return c.items.FindAll(i => i.pos >= World.TREASURE_FIRST && i.pos < World.TREASURE_FIRST + World.TREASURE_SIZE);
		}

		// a point for each 100 of an item's price (at least 1), for each of a stack
		static int TreasurePoints(ScriptCall call)
		{
			int points = 0;
			foreach (WorldItem it in TreasureDepot(call.Me))
			{
				InterItemDef d = call.World.FindItemDef(it.type, null);
				points += Math.Max(1, d == null ? 0 : d.mPrice / 100) * Math.Max(1, it.count);
			}
			return points;
		}
	}
}
