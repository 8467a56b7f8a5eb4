// Stand-in for the game server's scripts, lets the project's code run here: the forge's (神农坊) scripts,
// asked by its tabs as they open: "UpgradeSystem" (up100: strengthening, pray100: refining, 100: stripping)
// and "FusionSystem" (100: synthesis, the same lucky items as stripping). Each answers its tab's data as an
// ICON talk of its name; the talk ids are those the client's UIMsgReceive.SmelterTalk routes by.
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		public const int FORGE_LEVELS = 0;		// up100: the character level each strengthening level needs
		public const int FORGE_REFINE = 1;		// pray100: the refined attributes' maxima
		public const int FORGE_STRIP = 2;		// 100: stripping's rates, costs and lucky items
		public const int FORGE_STRIP_RESULT = 3;	// ExtractUpgradeStone's answer: 10 stripped, 11 failed
		public const int FORGE_INLAY_RESULT = 4;	// DoGemStoneInlay's answer: 10 inlaid
		public const int FORGE_NEXT = 10;		// UpgradeEquip's answers: + its type (0 next level, 1 result, 2 current)

		public const int FUSION_LUCKS = 0;		// FusionSystem 100: the lucky items the synthesis offers
		public const int FUSION_RESULT = 1;		// DoGemStoneFusion's answer: 1 fused, 0 failed

		[Script("FusionSystem")]
		static void FusionSystem(ScriptCall call)
		{
			if (call.Param == "100")
				call.Icon(FUSION_LUCKS, string.Join("_", call.World.forge.strip.lucks) + "?");
		}

		[Script("UpgradeSystem")]
		static void UpgradeSystem(ScriptCall call)
		{
			switch (call.Param)
			{
				case "up100":
					{
						List<string> need = new List<string>();
						foreach (WorldStrengthen s in call.World.forge.strengthen)
							need.Add(s.needLevel.ToString());
						call.Icon(FORGE_LEVELS, string.Join(":", need) + "?");
						break;
					}
				case "100":
					{
						WorldStrip strip = call.World.forge.strip;
						call.Icon(FORGE_STRIP, string.Join("_", strip.rates) + ":" + strip.costType + "#" + string.Join("_", strip.costs)
							+ ":" + string.Join("_", strip.lucks) + "?");
						break;
					}
				case "pray100":
					call.Icon(FORGE_REFINE, string.Join(":", call.World.forge.refine.max) + "?");
					break;
			}
		}
	}
}
