/*
 * Holds one mini-map NPC's name and tile coordinates, listed by InterPayload.Map.
 */
namespace InterMsg
{
	// 小地图上的 NPC
	public class InterMapMiniNpc
	{
		public InterMapMiniNpc()
		{
		}

		public string mNpcName = "";

		public int mX;

		public int mY;
	}
}
