// Stand-in for the game server's scripts, lets the project's code run here: 九游豪礼 (JYGift, "9ugiftpanel")
// script "jyhl": 100 its three rows (talk 0: "type_type_count:...#state_param;...?", state D: the character is
// no 九游 member, which no one is here); a row's param, claimed, is refused with the float of the reason.
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("jyhl")]
		static void JYGift(ScriptCall call)
		{
			if (call.Param != "100")
			{
				GameServerHost.Log("jyhl " + call.Param + ": not a member");
				call.Session.SystemMsg("您不是九游会员", 100);
				return;
			}
			List<string> rows = new List<string>();
			List<int> types = new List<int>();
			for (int i = 0; i < call.World.jyGift.Count; i++)
			{
				List<string> items = new List<string>();
				foreach (WorldReward r in call.World.jyGift[i])
				{
					items.Add(r.type + "_" + r.type + "_" + r.count);
					types.Add(r.type);
				}
				rows.Add(string.Join(":", items) + "#D_" + (i + 1));
			}
			call.Session.SendItemDefs(types);
			call.Icon(0, string.Join(";", rows) + "?");
		}
	}

	public partial class World
	{
		public List<List<WorldReward>> jyGift = new List<List<WorldReward>>();	// 首创, 每日, 首充 rows
	}
}
