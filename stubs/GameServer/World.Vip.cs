// Stand-in for the game server's VIP (会员), lets the project's code run here: the VIP card's price in 元宝 and
// its days, the daily reward, and each character's VIP end and the day it last drew the reward.
using System;

namespace GameServer
{
	public partial class World
	{
		public WorldVipCard vipCard = new WorldVipCard();
	}

	public class WorldVipCard
	{
		public int price = 360, days = 30;		// Equip.BuyVip asks for 360 元宝
		public int drawVcoinBind = 20;			// the daily reward in bound 元宝
	}

	public partial class WorldCharacter
	{
		public long vipEnd;						// UTC ticks, 0 never a VIP
		public string vipDrawn = "";			// the day (yyyy-MM-dd) the reward was last drawn

		public bool IsVip(DateTime now)
		{
			return vipEnd > now.Ticks;
		}
	}
}
