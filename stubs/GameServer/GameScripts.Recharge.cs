// Stand-in for the game server's scripts, lets the project's code run here: the recharge panel's script
// "chongzhi": 100 the exchange rate (#1_rate#) and the amounts with their bonus 元宝 (yuan_bonus:...) (talk 0).
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("chongzhi")]
		static void Recharge(ScriptCall call)
		{
			List<string> rows = new List<string>();
			foreach (int[] a in call.World.rechargeAmounts)
				rows.Add(a[0] + "_" + a[1]);
			call.Icon(0, "#1_" + call.World.rechargeRate + "#" + string.Join(":", rows));
		}
	}
}
