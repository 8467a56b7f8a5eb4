// Stand-in for the game server's world, lets the project's code run here: the friends, enemies and black
// list of each character, and the charts (rankings) computed from the world's characters.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		// Friends' titles (the list a player is on)
		public const int FRIEND = 100, ENEMY = 50, BLACKLIST = 20;
		// the charts Ranking asks for; a page holds 10 rows
		public const int CHART_LEVEL = 100, CHART_WARRIOR = 101, CHART_MAGE = 102, CHART_TAOIST = 103, CHART_GOLD = 104, CHART_POWER = 106;
		public const int CHART_PAGE = 10;

		public List<WorldCharacter> AllCharacters()
		{
			List<WorldCharacter> all = new List<WorldCharacter>();
			foreach (WorldAccount a in accounts)
				all.AddRange(a.characters);
			return all;
		}

		// the characters of a chart, first place first (an unknown chart is empty)
		public List<WorldCharacter> Chart(int chart)
		{
			List<WorldCharacter> all = AllCharacters();
			switch (chart)
			{
				case CHART_LEVEL:
					break;
				case CHART_WARRIOR:
				case CHART_MAGE:
				case CHART_TAOIST:
					all = all.FindAll(c => c.job == JOB_WARRIOR + chart - CHART_WARRIOR);
					break;
				case CHART_GOLD:
				case CHART_POWER:
					all.Sort((a, b) => a == b ? 0 : ChartValue(chart, a) != ChartValue(chart, b) ? ChartValue(chart, b).CompareTo(ChartValue(chart, a)) : a.id.CompareTo(b.id));
					return all;
				default:
					return new List<WorldCharacter>();
			}
			all.Sort((a, b) => a.reborn != b.reborn ? b.reborn - a.reborn : a.level != b.level ? b.level - a.level
				: a.exp != b.exp ? b.exp.CompareTo(a.exp) : a.id.CompareTo(b.id));
			return all;
		}

		// what the chart shows of the character: gold, power, or the level
		public static int ChartValue(int chart, WorldCharacter c)
		{
			return chart == CHART_GOLD ? c.gold : chart == CHART_POWER ? c.power : c.level;
		}
	}

	public partial class WorldCharacter
	{
		public List<WorldFriend> friends = new List<WorldFriend>();
	}

	public class WorldFriend
	{
		public string name = "";
		public int title;
	}
}
