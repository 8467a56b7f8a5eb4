// Stand-in for the game server's recharge table, lets the project's code run here: the exchange rate (元宝 a
// yuan) and the amounts offered with their bonus 元宝 (script "chongzhi"); the orders the SDK's GET_CPID
// opens on the web server (the SDK stand-in answers not paid: no order is paid, nothing is credited).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public int rechargeRate = 10;
		public List<int[]> rechargeAmounts = new List<int[]>();		// [yuan, bonus 元宝]
		public List<WorldPayOrder> payOrders = new List<WorldPayOrder>();
	}

	public class WorldPayOrder
	{
		public string cpid;
		public string account;
		public string name;
		public int coinNum;
		public bool paid;
	}
}
