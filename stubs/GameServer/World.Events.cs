// Stand-in for the game server's events and dungeons, lets the project's code run here: a dungeon is a map
// with a time limit (its count down) and the title its count down shows (神识之塔's floor); the blood-jade dungeon
// (血玉副本) is one whose progress is told (the gift pack "xueyufb": its type, auto-clear price and rewards).
namespace GameServer
{
	public partial class WorldMap
	{
		public int limitTime;		// seconds a character may stay (0: not a dungeon)
		public string floor = "";	// the count down's title ("第1层")
		public bool xueyu;			// the blood-jade dungeon: the monsters left told as they die (UPDATE_XUEYUFB)
	}
}
