// Stand-in for the game server's scripts, lets the project's code run here: the treasure dig ("TreasureDig",
// TreasureDig and TreasureItem): 100 the catalogue's version (and the prizes' definitions) and the 洛阳铲 a dig
// takes (talk 101), 102 the catalogue
// ("version#1:type_type_;2:type_type_;" by tab), 1 one dig, 10 ten digs: the prizes into the treasure depot, then
// SM_TREASURE_DIG (RETURN_LOCALBOX_INFO); "TreasureFind" the last digs' prizes ("type_num;...").
using System;
using System.Collections.Generic;
using System.Linq;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		static readonly Random sTreasureRandom = new Random();

		static void TreasureDraw(ScriptCall call)
		{
			WorldTreasure t = call.World.treasure;
			List<int> types = t.prizes.ConvertAll(p => p.type);
			if (call.Param == "100")
			{
				call.Session.SendItemDefs(types);
				call.Icon(100, t.version.ToString());
				call.Icon(101, t.need.ToString());
				return;
			}
			if (call.Param == "102")
			{
				string data = t.version + "#";
				foreach (int tab in t.prizes.ConvertAll(p => p.tab).Distinct().OrderBy(x => x))
					data += tab + ":" + string.Join("", t.prizes.FindAll(p => p.tab == tab).ConvertAll(p => p.type + "_")) + ";";
				call.Icon(102, data);
				return;
			}
			int digs = call.Param == "10" ? 10 : call.Param == "1" ? 1 : 0;
			if (digs == 0)
				return;
			World w = call.World;
			WorldCharacter c = call.Me;
			string refused = null;
			if (w.BagCount(c, t.shovel) < t.need * digs)
				refused = "洛阳铲不足";
			else if (TreasureDepot(c).Count + digs > World.TREASURE_SIZE)
				refused = "宝藏仓库已满";
			if (refused != null)
			{
				GameServerHost.Log("TreasureDig " + digs + ": " + refused);
				call.Session.SystemMsg(refused, 100);
				return;
			}
			call.Session.SendItems(w.BagTake(c, t.shovel, t.need * digs));
			InterPayload msg = GameSession.Msg(MessageType.SM_TREASURE_DIG);
			msg.Int(digs);
			List<ByteArray> items = new List<ByteArray>();
			c.treasureFinds.Clear();
			for (int i = 0; i < digs; i++)
			{
				WorldTreasurePrize p = t.prizes[TreasurePick(t)];
				WorldItem it = new WorldItem { pos = World.FreeSlot(c, World.TREASURE_FIRST, World.TREASURE_SIZE), type = p.type, count = p.count };
				c.items.Add(it);
				items.Add(call.Session.BagItem(it.pos));
				c.treasureFinds.Add(new WorldReward { type = p.type, count = p.count });
			}
			GameServerHost.Log("TreasureDig " + digs + ": " + string.Join(",", c.treasureFinds.ConvertAll(f => f.type + "*" + f.count)));
			items.Add(msg.Buffer);
			call.Session.Send(items.ToArray());
		}

		// a prize of the table, drawn by the weights
		static int TreasurePick(WorldTreasure t)
		{
			int total = 0;
			foreach (WorldTreasurePrize p in t.prizes)
				total += p.weight;
			int r = sTreasureRandom.Next(total);
			for (int i = 0; i < t.prizes.Count; i++)
			{
				r -= t.prizes[i].weight;
				if (r < 0)
					return i;
			}
			return 0;
		}

		// "Open": the last digs' prizes, now in the treasure depot
		[Script("TreasureFind")]
		static void TreasureFind(ScriptCall call)
		{
			call.Icon(0, string.Join(";", call.Me.treasureFinds.ConvertAll(f => f.type + "_" + f.count)));
		}
	}
}
