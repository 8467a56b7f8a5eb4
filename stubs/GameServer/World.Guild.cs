// Stand-in for the game server's world (the guilds), lets the project's code run here: each guild's level,
// notice, funds (繁荣度), auto-approve flag and members with their titles and contribution; the applicants
// are members of title 101 until the leader answers; the guild shop's goods (price: contribution, limit: how
// many a member may buy).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public const int GUILD_LEADER = 1000, GUILD_ELDER = 200, GUILD_MEMBER = 102, GUILD_APPLICANT = 101;

		public List<WorldGuild> guilds = new List<WorldGuild>();
		public int guildCreateLevel = 30;		// CreateGuild: the level and the gold it asks
		public int guildCreateGold = 100000;
		public int guildMaxMembers = 40;
		public List<int> guildLevelFunds = new List<int>();		// the funds a level needs to rise to the next
		public List<WorldGuildDonate> guildDonate = new List<WorldGuildDonate>();	// by InterMsg.StorageType
		public List<WorldGoods> guildShop = new List<WorldGoods>();		// paid with contribution, limit each a member

		public WorldGuild FindGuild(string name)
		{
			return guilds.Find(g => g.name == name);
		}

		// the guild the character belongs to (or applies to), and his place in it
		public WorldGuild GuildOf(string character, out WorldGuildMember member)
		{
			foreach (WorldGuild g in guilds)
			{
				member = g.members.Find(m => m.name == character);
				if (member != null)
					return g;
			}
			member = null;
			return null;
		}

		// the funds the guild's level needs to rise, 0 at the top level
		public int NextLevelFunds(WorldGuild g)
		{
			return g.level - 1 < guildLevelFunds.Count ? guildLevelFunds[g.level - 1] : 0;
		}
	}

	public class WorldGuild
	{
		public string name = "", notice = "";
		public int level = 1, funds, autoApprove, isKing;
		public List<WorldGuildMember> members = new List<WorldGuildMember>();

		public WorldGuildMember Leader
		{
			get { return members.Find(m => m.title == World.GUILD_LEADER); }
		}

		public int Count
		{
			get { return members.FindAll(m => m.title != World.GUILD_APPLICANT).Count; }
		}
	}

	public class WorldGuildMember
	{
		public string name = "";
		public int title = World.GUILD_MEMBER, donation;
		public long lasttime;		// the last time in the game (seconds since 1970)
		public Dictionary<int, int> shopBought = new Dictionary<int, int>();	// the guild shop's goods (pos) he bought

		// how many of the guild shop's goods he may still buy
		public int ShopLeft(int pos, WorldGoods g)
		{
			int n;
			shopBought.TryGetValue(pos, out n);
			return g.limit - n;
		}
	}

	public class WorldGuildDonate
	{
		public int gold, vcoin, funds;		// what a donation spends and adds to the funds and the member's contribution
	}
}
