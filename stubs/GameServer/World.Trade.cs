// Stand-in for the game server's world, lets the project's code run here: the trades between two players in
// the game, held in memory (the invitations not yet answered, and each open trade with what each side puts in).
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		private readonly List<KeyValuePair<WorldCharacter, WorldCharacter>> mTradeInvites = new List<KeyValuePair<WorldCharacter, WorldCharacter>>();
		private readonly List<WorldTrade> mTrades = new List<WorldTrade>();

		public void InviteTrade(WorldCharacter from, WorldCharacter to)
		{
			mTradeInvites.Add(new KeyValuePair<WorldCharacter, WorldCharacter>(from, to));
		}

		// the invitation of from to to answered: a trade between them (null if there was none)
		public WorldTrade OpenTrade(WorldCharacter from, WorldCharacter to)
		{
			if (mTradeInvites.RemoveAll(i => i.Key == from && i.Value == to) == 0 || TradeOf(from) != null || TradeOf(to) != null)
				return null;
			WorldTrade t = new WorldTrade();
			t.sides[0].who = from;
			t.sides[1].who = to;
			mTrades.Add(t);
			return t;
		}

		public WorldTrade TradeOf(WorldCharacter c)
		{
			return mTrades.Find(t => t.sides[0].who == c || t.sides[1].who == c);
		}

		public void EndTrade(WorldTrade t)
		{
			mTrades.Remove(t);
		}
	}

	public class WorldTrade
	{
		public WorldTradeSide[] sides = { new WorldTradeSide(), new WorldTradeSide() };

		public WorldTradeSide Side(WorldCharacter c)
		{
			return sides[0].who == c ? sides[0] : sides[1];
		}

		public WorldTradeSide Other(WorldCharacter c)
		{
			return sides[0].who == c ? sides[1] : sides[0];
		}
	}

	public class WorldTradeSide
	{
		public WorldCharacter who;
		public int gold, vcoin, submit;		// the money is out of his bag while the trade is open
		public List<WorldItem> items = new List<WorldItem>();	// (still in his bag)
	}
}
