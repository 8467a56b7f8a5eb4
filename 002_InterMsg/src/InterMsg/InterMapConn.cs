/*
 * One exit of a map: the tile it is used from, and the destination map's id and name.
 */
namespace InterMsg
{
	// 地图的传送点
	public class InterMapConn
	{
		public InterMapConn()
		{
		}

		public string mDesMapID = "";

		public string mDesMapName = "";

		public int mFromX;

		public int mFromY;
	}
}
