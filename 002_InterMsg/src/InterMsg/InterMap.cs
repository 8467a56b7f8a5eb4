/*
 * Holds the current map. InterPayload.Map fills the id, name, file, mount rule, safe area, exits
 * and mini-map NPCs. The actor dictionaries are filled elsewhere. IsInSafeArea tests a tile
 * against the safe area using Manhattan distance.
 */
using System;
using System.Collections.Generic;

namespace InterMsg
{
	// 当前地图 (InterClient.mMap)
	public class InterMap
	{
		public InterMap()
		{
		}

		public string mMap_ID = "";

		public string mName = "";

		public string mMapFile = "";

		// 1 禁止骑乘
		public int mNotmount;

		public bool mRunMonster;

		public bool mRunPlayer;

		// 安全区: 以 (mSafeareaX, mSafeareaY) 为中心、半径 mSafeareaSize - 1 的菱形
		public int mSafeareaSize;

		public int mSafeareaX;

		public int mSafeareaY;

		// 视野内的角色, 键为 mID 的字符串
		public Dictionary<string, InterGhost> mGhosts = new Dictionary<string, InterGhost>();

		// 查看过信息的角色, 键为 mID
		public Dictionary<uint, InterGhost> mMiniGhosts = new Dictionary<uint, InterGhost>();

		public List<InterMapMiniNpc> mMiniNpc = new List<InterMapMiniNpc>();

		public List<InterMapConn> mConn = new List<InterMapConn>();

		public bool IsInSafeArea(int x, int y)
		{
			// A size of zero or less means the map has no safe area at all.
			if (mSafeareaSize <= 0)
				return false;
			// With centre (100, 100) and size 3 the radius is 2: (101, 101) is at distance 2 and
			// lies inside, while (102, 101) is at distance 3 and lies outside. A size of 1 covers
			// only the centre tile.
			return Math.Abs(x - mSafeareaX) + Math.Abs(y - mSafeareaY) <= mSafeareaSize - 1;
		}
	}
}
