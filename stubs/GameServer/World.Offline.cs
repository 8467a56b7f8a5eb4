// Stand-in for the game server's world, lets the project's code run here: the offline exp's rates and
// each character's last logout (the time offline is from it to the next entering).
namespace GameServer
{
	public partial class World
	{
		public WorldOffline offline = new WorldOffline();
	}

	public class WorldOffline
	{
		public int minMinutes = 10;			// less time offline gives nothing
		public int maxMinutes = 1440;		// counted at most
		public int expPerMinute = 10;		// 1x; 2x gives twice
		public int vcoinPerHour = 2;		// 2x costs this for each hour begun
		public int keepSeconds = 1800;		// after entering, the exp waits this long to be taken
	}

	public partial class WorldCharacter
	{
		public long logout;		// the last logout (UTC ticks); 0 when the offline exp was taken
	}
}
