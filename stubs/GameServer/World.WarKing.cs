// Stand-in for the game server's imperial hegemony (皇城争霸), lets the project's code run here: the holding guild
// (world.json guilds' isKing), its days and worships, the posts of the city (the lord is the guild's leader), the
// next war (after a guild leader's application) and what the lord, the guild and worshippers get each day.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public WorldWarKing imperialHegemony = new WorldWarKing();

		// the guild that holds the imperial city (null: none)
		public WorldGuild KingGuild()
		{
			return guilds.Find(g => g.isKing != 0);
		}
	}

	public class WorldWarKing
	{
		public int days, worship;			// days the city is held, worships of its lord
		public List<string> posts = new List<string>();		// 城主夫人, 左护法, 右护法, 元帅, 大将军 (empty: none)
		public long warAt;					// when the war applied for opens (unix seconds; 0: nobody applied)
		public string attacker = "";		// the guild that applied
		public int applyGold, warDelay;		// what applying costs, and how long after it the war opens
		public int worshipGold;				// a worshipper's gold, once a day
		public int lordVcoin, lordGold;		// the lord's benefit, once a day
		public int awardItem, awardCount;	// the holding guild's members' award, once a day

		// seconds to the war: -1 none applied, 0 on
		public int LeftTime()
		{
			if (warAt == 0)
				return -1;
			return (int)Math.Max(0, warAt - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		}
	}

	public partial class WorldCharacter
	{
		public Dictionary<string, string> warKingTaken = new Dictionary<string, string>();	// the day's worship, benefit, award: the day taken
	}
}
