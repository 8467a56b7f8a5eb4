// Stand-in for the game server's scripts, lets the project's code run here: the Eight Diagrams' script
// "bagua" (EightDiagramsMsg parses its xml): 100 the state (<bagua>: the gauge, the diagram taken last and
// the seconds since, so the diagrams lit and the time to the next) and the prizes of the lit diagrams
// (<yudubagualibao>) and of the gauge (<yudugouyulibao>); "bagualibao" takes the lit diagrams' prizes,
// "gouyulibao" the full gauge's prize (<bagualibao>/<gouyulibao>: the prizes given), then the new state.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("bagua")]
		static void Bagua(ScriptCall call)
		{
			WorldBagua b = call.World.bagua;
			WorldCharacter c = call.Me;
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			if (c.baguaSince == 0)
				c.baguaSince = now;
			List<int> defs = new List<int> { b.gouyu.type };
			foreach (WorldReward r in b.cells)
				defs.Add(r.type);
			call.Session.SendItemDefs(defs);
			int lit = (int)Math.Min(8, (now - c.baguaSince) / b.period);
			List<WorldReward> prizes = Lit(c, b, lit);
			string refused = null;
			if (call.Param == "bagualibao")
			{
				if (lit == 0)
					refused = "八卦尚未点亮,请稍后再来";
				else if (!BagFitsAll(call, prizes))
					refused = "背包已满";
				else
				{
					Give(call, prizes);
					c.baguaLast = (c.baguaLast + lit) % 8;
					c.baguaSince = lit == 8 ? now : c.baguaSince + lit * b.period;
					c.baguaEnergy = Math.Min(b.gouyuPoints, c.baguaEnergy + lit);
					call.Icon(0, Ids("bagualibao", prizes));
				}
			}
			else if (call.Param == "gouyulibao")
			{
				// (the get button asks for it too: a gauge not full is no answer)
				if (c.baguaEnergy < b.gouyuPoints)
					return;
				List<WorldReward> gouyu = new List<WorldReward> { b.gouyu };
				if (!BagFitsAll(call, gouyu))
					refused = "背包已满";
				else
				{
					Give(call, gouyu);
					c.baguaEnergy = 0;
					call.Icon(0, Ids("gouyulibao", gouyu));
				}
			}
			GameServerHost.Log("bagua " + call.Param + ": " + (refused ?? lit + " lit, gauge " + c.baguaEnergy));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			lit = (int)Math.Min(8, (now - c.baguaSince) / b.period);
			prizes = Lit(c, b, lit);
			call.Icon(0, "<bagua><gouyuEnergyPoint>" + c.baguaEnergy + "</gouyuEnergyPoint><lastDiagramLoc>" + c.baguaLast
				+ "</lastDiagramLoc><leftTimeSec>" + (now - c.baguaSince) + "</leftTimeSec></bagua>");
			if (prizes.Count > 0)
				call.Icon(0, Ids("yudubagualibao", prizes));
			call.Icon(0, Ids("yudugouyulibao", new List<WorldReward> { b.gouyu }));
		}

		// the prizes of the lit diagrams, from the one after the diagram taken last
		static List<WorldReward> Lit(WorldCharacter c, WorldBagua b, int lit)
		{
			List<WorldReward> prizes = new List<WorldReward>();
			for (int i = 0; i < lit; i++)
				prizes.Add(b.cells[(c.baguaLast + i + 1) % 8]);
			return prizes;
		}

		static string Ids(string root, List<WorldReward> prizes)
		{
			string xml = "<" + root + ">";
			foreach (WorldReward r in prizes)
				xml += "<int>" + r.type + "</int>";
			return xml + "</" + root + ">";
		}

		static bool BagFitsAll(ScriptCall call, List<WorldReward> prizes)
		{
			foreach (WorldReward r in prizes)
				if (!call.World.BagFits(call.Me, r.type, r.count))
					return false;
			return true;
		}

		static void Give(ScriptCall call, List<WorldReward> prizes)
		{
			foreach (WorldReward r in prizes)
				foreach (KeyValuePair<WorldItem, int> added in call.World.BagAdd(call.Me, r.type, r.count))
					call.Session.Send(call.Session.ItemAdd(added.Key, added.Value));
		}
	}
}
